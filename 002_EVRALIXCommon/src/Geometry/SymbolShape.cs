/*
 * Builds point outlines for a set of point symbols (SymbolStyle) and draws them with GDI+, with
 * immediate-mode OpenGL, or as OpenGL textures. Shape is the hub: it turns a style, a center and a
 * radius into points. It uses Rays for spokes, Fans for thick-armed outlines, Stars and Polygons
 * for closed figures, and fixed coordinate tables for letters and crossed figures. DrawGDI,
 * DrawShape and DrawOpenGL each call Shape, then pick per style whether to fill and outline a
 * closed polygon, draw spokes from the center, or run an open polyline. Bitmap renders one symbol
 * through DrawShape, GenerateSymbolTexture uploads that bitmap to OpenGL, and
 * GenerateAllSymbolTextures keeps one texture per style in the shared static Textures array. The
 * stem and Leaves overloads stand apart: each returns a fixed list of points scaled per axis and
 * shifted, in 3D or 2D.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Drawing.Imaging;
using OpenTK;
using OpenTK.Graphics.OpenGL;
using ProjNet.CoordinateSystems.Transformations;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.SystemHelpers;

namespace EVRALIX.Common.Geometry;

/// <summary>
/// All members are static except GenerateAllSymbolTextures, which is an instance method yet writes
/// the static Textures array.
/// </summary>
public class SymbolShape
{
    /// <summary>
    /// Holds OpenGL texture names indexed by SymbolStyle value. It is null until
    /// GenerateAllSymbolTextures runs, and each run replaces the whole array with newly generated
    /// names.
    /// </summary>
    public static int[] Textures = null!;

    /// <summary>
    /// Returns a new six-point polyline in which each fixed point is multiplied component-wise by
    /// scale and then shifted by Pt0. With Pt0 (10, 0, 5) and scale (2, 1, 2), the first point
    /// (12.638, 0, 93.032) becomes (35.277, 0, 191.064). Every stem and Leaves overload below
    /// follows this pattern. The array is built inside the call, so callers may change the result
    /// without affecting later calls.
    /// </summary>
    public static Point3D[] stem(Point3D Pt0, Point3D scale)
    {
        // N must match the array length. A larger N throws IndexOutOfRangeException in the loop,
        // and a smaller one leaves the trailing points unscaled and unshifted; the same holds in
        // every overload below.
        int N = 6;
        Point3D[] Pt = new Point3D[] {new Point3D(12.638298034667969, 0, 93.03191375732422), 
            new Point3D(8.389687538146973, 0, 77.97359466552734), new Point3D(6.866793155670166, 0, 45.76250457763672), 
            new Point3D(3.28969407081604, 0, 20.507673263549805), new Point3D(1.5581040382385254, 0, 10.38259506225586), 
            new Point3D(0, 0, 0) };
        for (int i = 0; i < N; i++)
        {
            // Scale is applied before the shift, so Pt0 is where the local origin lands. The last
            // table point is (0, 0, 0), so this polyline ends exactly at Pt0.
            Pt[i] = new Point3D(Pt[i].X * scale.X + Pt0.X, Pt[i].Y * scale.Y + Pt0.Y, Pt[i].Z * scale.Z + Pt0.Z);
        }
        return Pt;
    }

    /// <summary>
    /// Four-point variant whose X values turn negative as Z grows, so with a positive scale.X it
    /// leans toward negative X, while stem1 leans toward positive X.
    /// </summary>
    public static Point3D[] stem0(Point3D Pt0, Point3D scale)
    {
        int N = 4;
        Point3D[] Pt = new Point3D[] { new Point3D(0.7021276950836182, 0, 2.1063828468322754), new Point3D(-1.9609475135803223, 0, 24.108125686645508), new Point3D(-7.592899322509766, 0, 43.8199577331543), new Point3D(-16.347698211669922, 0, 69.00012969970703) };
        for (int i = 0; i < N; i++)
        {
            Pt[i] = new Point3D(Pt[i].X * scale.X + Pt0.X, Pt[i].Y * scale.Y + Pt0.Y, Pt[i].Z * scale.Z + Pt0.Z);
        }
        return Pt;
    }

    public static Point3D[] stem1(Point3D Pt0, Point3D scale)
    {
        int N = 5;
        Point3D[] Pt = new Point3D[] { new Point3D(1.6577386856079102, 0, 1.1216222047805786), new Point3D(7.894967555999756, 0, 17.63138198852539), new Point3D(20.285261154174805, 0, 41.285579681396484), new Point3D(28.169992446899414, 0, 62.68699645996094), new Point3D(32.55418395996094, 0, 75.14027404785156) };
        for (int i = 0; i < N; i++)
        {
            Pt[i] = new Point3D(Pt[i].X * scale.X + Pt0.X, Pt[i].Y * scale.Y + Pt0.Y, Pt[i].Z * scale.Z + Pt0.Z);
        }
        return Pt;
    }

    /// <summary>
    /// Three-point polyline with Y fixed at 0, so every result point has Y equal to Pt0.Y whatever
    /// scale.Y is. Leaves01 through Leaves08 differ only in their tables.
    /// </summary>
    public static Point3D[] Leaves01(Point3D Pt0, Point3D scale)
    {
        int N = 3;
        Point3D[] Pt = new Point3D[] { new Point3D(10.532608985900879, 0, 22.737335205078125), new Point3D(17.504077911376953, 0, 24.594751358032227), new Point3D(25.33378791809082, 0, 32.55495834350586) };
        for (int i = 0; i < N; i++)
        {
            Pt[i] = new Point3D(Pt[i].X * scale.X + Pt0.X, Pt[i].Y * scale.Y + Pt0.Y, Pt[i].Z * scale.Z + Pt0.Z);
        }
        return Pt;
    }

    public static Point3D[] Leaves02(Point3D Pt0, Point3D scale)
    {
        int N = 3;
        Point3D[] Pt = new Point3D[] { new Point3D(10.542008399963379, 0, 22.73923110961914), new Point3D(9.553894996643066, 0, 29.6427059173584), new Point3D(9.79411792755127, 0, 36.37932586669922) };
        for (int i = 0; i < N; i++)
        {
            Pt[i] = new Point3D(Pt[i].X * scale.X + Pt0.X, Pt[i].Y * scale.Y + Pt0.Y, Pt[i].Z * scale.Z + Pt0.Z);
        }
        return Pt;
    }

    public static Point3D[] Leaves03(Point3D Pt0, Point3D scale)
    {
        int N = 3;
        Point3D[] Pt = new Point3D[] { new Point3D(20.954858779907227, 0, 43.23198699951172), new Point3D(32.112884521484375, 0, 52.83863067626953), new Point3D(39.930877685546875, 0, 63.93730163574219) };
        for (int i = 0; i < N; i++)
        {
            Pt[i] = new Point3D(Pt[i].X * scale.X + Pt0.X, Pt[i].Y * scale.Y + Pt0.Y, Pt[i].Z * scale.Z + Pt0.Z);
        }
        return Pt;
    }

    public static Point3D[] Leaves04(Point3D Pt0, Point3D scale)
    {
        int N = 3;
        Point3D[] Pt = new Point3D[] { new Point3D(24.355966567993164, 0, 52.36128234863281), new Point3D(20.000160217285156, 0, 64.89168548583984), new Point3D(19.701818466186523, 0, 74.02098083496094) };
        for (int i = 0; i < N; i++)
        {
            Pt[i] = new Point3D(Pt[i].X * scale.X + Pt0.X, Pt[i].Y * scale.Y + Pt0.Y, Pt[i].Z * scale.Z + Pt0.Z);
        }
        return Pt;
    }

    /// <summary>
    /// Leaves05 to Leaves08 have negative X throughout, so with a positive scale.X they fall on the
    /// negative-X side of Pt0, opposite Leaves01 to Leaves04.
    /// </summary>
    public static Point3D[] Leaves05(Point3D Pt0, Point3D scale)
    {
        int N = 3;
        Point3D[] Pt = new Point3D[] { new Point3D(-1.9548598527908325, 0, 24.139989852905273), new Point3D(-9.191157341003418, 0, 29.11216926574707), new Point3D(-14.545741081237793, 0, 37.48896026611328) };
        for (int i = 0; i < N; i++)
        {
            Pt[i] = new Point3D(Pt[i].X * scale.X + Pt0.X, Pt[i].Y * scale.Y + Pt0.Y, Pt[i].Z * scale.Z + Pt0.Z);
        }
        return Pt;
    }

    public static Point3D[] Leaves06(Point3D Pt0, Point3D scale)
    {
        int N = 3;
        Point3D[] Pt = new Point3D[] { new Point3D(-3.8804166316986084, 0, 31.463016510009766), new Point3D(-1.4560463428497314, 0, 41.45142364501953), new Point3D(-0.8741974234580994, 0, 47.17293930053711) };
        for (int i = 0; i < N; i++)
        {
            Pt[i] = new Point3D(Pt[i].X * scale.X + Pt0.X, Pt[i].Y * scale.Y + Pt0.Y, Pt[i].Z * scale.Z + Pt0.Z);
        }
        return Pt;
    }

    public static Point3D[] Leaves07(Point3D Pt0, Point3D scale)
    {
        int N = 3;
        Point3D[] Pt = new Point3D[] { new Point3D(-11.53526496887207, 0, 54.80226135253906), new Point3D(-19.29941177368164, 0, 60.84638595581055), new Point3D(-23.081430435180664, 0, 66.0830307006836) };
        for (int i = 0; i < N; i++)
        {
            Pt[i] = new Point3D(Pt[i].X * scale.X + Pt0.X, Pt[i].Y * scale.Y + Pt0.Y, Pt[i].Z * scale.Z + Pt0.Z);
        }
        return Pt;
    }

    public static Point3D[] Leaves08(Point3D Pt0, Point3D scale)
    {
        int N = 3;
        Point3D[] Pt = new Point3D[] { new Point3D(-11.15352725982666, 0, 55.124874114990234), new Point3D(-8.923107147216797, 0, 61.71916198730469), new Point3D(-7.371510028839111, 0, 69.38017272949219) };
        for (int i = 0; i < N; i++)
        {
            Pt[i] = new Point3D(Pt[i].X * scale.X + Pt0.X, Pt[i].Y * scale.Y + Pt0.Y, Pt[i].Z * scale.Z + Pt0.Z);
        }
        return Pt;
    }

    /// <summary>
    /// Unlike the Leaves0x tables, the Leaves1 to Leaves7 tables sit at Y = 0.5, so their result Y
    /// is 0.5 * scale.Y + Pt0.Y. With scale.Y of 2 they lie one unit off the Y = Pt0.Y plane where
    /// the stems lie.
    /// </summary>
    public static Point3D[] Leaves1(Point3D Pt0, Point3D scale)
    {
        int N = 6;
        Point3D[] Pt = new Point3D[] {new Point3D(8.942413330078125, 0.5, 92.783447265625), new Point3D(8.923105239868164, 0.5, 87.93071746826172), 
            new Point3D(10.060194969177246, 0.5, 83.75350189208984), new Point3D(12.568124771118164, 0.5, 86.37491607666016), 
            new Point3D(14.835148811340332, 0.5, 88.9531021118164), new Point3D(16.048206329345703, 0.5, 90.6517105102539) };
        for (int i = 0; i < N; i++)
        {
            Pt[i] = new Point3D(Pt[i].X * scale.X + Pt0.X, Pt[i].Y * scale.Y + Pt0.Y, Pt[i].Z * scale.Z + Pt0.Z);
        }
        return Pt;
    }

    public static Point3D[] Leaves2(Point3D Pt0, Point3D scale)
    {
        int N = 7;
        Point3D[] Pt = new Point3D[] {new Point3D(2.603306293487549, 0.5, 74.86396026611328), new Point3D(2.6109981536865234, 0.5, 70.86135864257812), 
            new Point3D(4.163233280181885, 0.5, 67.3243179321289), new Point3D(7.724929332733154, 0.5, 62.13064956665039), 
            new Point3D(9.942546844482422, 0.5, 65.2011947631836), new Point3D(11.818992614746094, 0.5, 68.27174377441406), 
            new Point3D(13.723862648010254, 0.5, 73.52845001220703) };
        for (int i = 0; i < N; i++)
        {
            Pt[i] = new Point3D(Pt[i].X * scale.X + Pt0.X, Pt[i].Y * scale.Y + Pt0.Y, Pt[i].Z * scale.Z + Pt0.Z);
        }
        return Pt;
    }

    /// <summary>
    /// The last two table points are equal, so a polyline through the result ends with a
    /// zero-length segment.
    /// </summary>
    public static Point3D[] Leaves3(Point3D Pt0, Point3D scale)
    {
        int N = 4;
        Point3D[] Pt = new Point3D[] {new Point3D(8.15530776977539, 0.5, 72.67169189453125), new Point3D(10.18592643737793, 0.5, 75.5519027709961), 
            new Point3D(12.74283218383789, 0.5, 79.02377319335938), new Point3D(12.74283218383789, 0.5, 79.02377319335938) };
        for (int i = 0; i < N; i++)
        {
            Pt[i] = new Point3D(Pt[i].X * scale.X + Pt0.X, Pt[i].Y * scale.Y + Pt0.Y, Pt[i].Z * scale.Z + Pt0.Z);
        }
        return Pt;
    }

    public static Point3D[] Leaves4(Point3D Pt0, Point3D scale)
    {
        int N = 4;
        Point3D[] Pt = new Point3D[] {new Point3D(2.0833306312561035, 0.5, 58.2247428894043), new Point3D(3.903245449066162, 0.5, 51.465057373046875), 
            new Point3D(5.567161560058594, 0.5, 46.418148040771484), new Point3D(6.387975215911865, 0.5, 42.390716552734375) };
        for (int i = 0; i < N; i++)
        {
            Pt[i] = new Point3D(Pt[i].X * scale.X + Pt0.X, Pt[i].Y * scale.Y + Pt0.Y, Pt[i].Z * scale.Z + Pt0.Z);
        }
        return Pt;
    }

    /// <summary>
    /// As in Leaves3, the final two points coincide, giving a zero-length last segment.
    /// </summary>
    public static Point3D[] Leaves5(Point3D Pt0, Point3D scale)
    {
        int N = 5;
        Point3D[] Pt = new Point3D[] {new Point3D(6.822579860687256, 0.5, 45.991905212402344), new Point3D(10.142953872680664, 0.5, 51.98503112792969), 
            new Point3D(11.784729957580566, 0.5, 55.122745513916016), new Point3D(13.002820014953613, 0.5, 58.74471664428711), 
            new Point3D(13.002820014953613, 0.5, 58.74471664428711) };
        for (int i = 0; i < N; i++)
        {
            Pt[i] = new Point3D(Pt[i].X * scale.X + Pt0.X, Pt[i].Y * scale.Y + Pt0.Y, Pt[i].Z * scale.Z + Pt0.Z);
        }
        return Pt;
    }

    public static Point3D[] Leaves6(Point3D Pt0, Point3D scale)
    {
        int N = 4;
        Point3D[] Pt = new Point3D[] {new Point3D(2.086379051208496, 0.5, 32.71320724487305), new Point3D(1.69011652469635, 0.5, 26.769268035888672), 
            new Point3D(1.69011652469635, 0.5, 23.599166870117188), new Point3D(3.2727785110473633, 0.5, 20.512842178344727) };
        for (int i = 0; i < N; i++)
        {
            Pt[i] = new Point3D(Pt[i].X * scale.X + Pt0.X, Pt[i].Y * scale.Y + Pt0.Y, Pt[i].Z * scale.Z + Pt0.Z);
        }
        return Pt;
    }

    /// <summary>
    /// The only table whose Y varies, rising from 0.5 to about 4.32 and falling to about 0.64, so
    /// scale.Y changes its shape and not just its offset.
    /// </summary>
    public static Point3D[] Leaves7(Point3D Pt0, Point3D scale)
    {
        int N = 5;
        Point3D[] Pt = new Point3D[] {new Point3D(4.269697666168213, 0.5, 28.114198684692383), new Point3D(8.04625129699707, 1.3828860521316528, 31.38288688659668), 
            new Point3D(9.980696678161621, 4.3232421875, 34.3232421875), new Point3D(12.37940788269043, 2.501643180847168, 38.501644134521484), 
            new Point3D(13.974254608154297, 0.6384561657905579, 40.63845443725586) };
        for (int i = 0; i < N; i++)
        {
            Pt[i] = new Point3D(Pt[i].X * scale.X + Pt0.X, Pt[i].Y * scale.Y + Pt0.Y, Pt[i].Z * scale.Z + Pt0.Z);
        }
        return Pt;
    }

    /// <summary>
    /// Two-dimensional twin of the Point3D stem: the table holds the 3D X and Z values rounded to
    /// float, with Z becoming Y. Each point maps to (X * scale.X + Pt0.X, Y * scale.Y + Pt0.Y). The
    /// PointF overloads below pair with the Point3D ones of the same name in the same way.
    /// </summary>
    public static PointF[] stem(PointF Pt0, PointF scale)
    {
        int N = 6;
        PointF[] Pt = new PointF[] {new PointF(12.638298f, 93.03191f), new PointF(8.389688f, 77.973595f), 
            new PointF(6.866793f, 45.762505f), new PointF(3.289694f, 20.507673f), 
            new PointF(1.558104f, 10.382595f), new PointF(0, 0) };
        for (int i = 0; i < N; i++)
        {
            Pt[i] = new PointF(Pt[i].X * scale.X + Pt0.X, Pt[i].Y * scale.Y + Pt0.Y);
        }
        return Pt;
    }

    public static PointF[] stem0(PointF Pt0, PointF scale)
    {
        int N = 4;
        PointF[] Pt = new PointF[] { new PointF(0.7021277f, 2.1063828f), new PointF(-1.9609475f, 24.108126f), new PointF(-7.5928993f, 43.819958f), new PointF(-16.347698f, 69.00013f) };
        for (int i = 0; i < N; i++)
        {
            Pt[i] = new PointF(Pt[i].X * scale.X + Pt0.X, Pt[i].Y * scale.Y + Pt0.Y);
        }
        return Pt;
    }

    public static PointF[] stem1(PointF Pt0, PointF scale)
    {
        int N = 5;
        PointF[] Pt = new PointF[] { new PointF(1.6577387f, 1.1216222f), new PointF(7.8949676f, 17.631382f), new PointF(20.285261f, 41.28558f), new PointF(28.169992f, 62.686996f), new PointF(32.554184f, 75.140274f) };
        for (int i = 0; i < N; i++)
        {
            Pt[i] = new PointF(Pt[i].X * scale.X + Pt0.X, Pt[i].Y * scale.Y + Pt0.Y);
        }
        return Pt;
    }

    public static PointF[] Leaves01(PointF Pt0, PointF scale)
    {
        int N = 3;
        PointF[] Pt = new PointF[] { new PointF(10.532609f, 22.737335f), new PointF(17.504078f, 24.594751f), new PointF(25.333788f, 32.55496f) };
        for (int i = 0; i < N; i++)
        {
            Pt[i] = new PointF(Pt[i].X * scale.X + Pt0.X, Pt[i].Y * scale.Y + Pt0.Y);
        }
        return Pt;
    }

    public static PointF[] Leaves02(PointF Pt0, PointF scale)
    {
        int N = 3;
        PointF[] Pt = new PointF[] { new PointF(10.542008f, 22.739231f), new PointF(9.553895f, 29.642706f), new PointF(9.794118f, 36.379326f) };
        for (int i = 0; i < N; i++)
        {
            Pt[i] = new PointF(Pt[i].X * scale.X + Pt0.X, Pt[i].Y * scale.Y + Pt0.Y);
        }
        return Pt;
    }

    public static PointF[] Leaves03(PointF Pt0, PointF scale)
    {
        int N = 3;
        PointF[] Pt = new PointF[] { new PointF(20.954859f, 43.231987f), new PointF(32.112885f, 52.83863f), new PointF(39.930878f, 63.9373f) };
        for (int i = 0; i < N; i++)
        {
            Pt[i] = new PointF(Pt[i].X * scale.X + Pt0.X, Pt[i].Y * scale.Y + Pt0.Y);
        }
        return Pt;
    }

    public static PointF[] Leaves04(PointF Pt0, PointF scale)
    {
        int N = 3;
        PointF[] Pt = new PointF[] { new PointF(24.355967f, 52.361282f), new PointF(20.00016f, 64.891685f), new PointF(19.701818f, 74.02098f) };
        for (int i = 0; i < N; i++)
        {
            Pt[i] = new PointF(Pt[i].X * scale.X + Pt0.X, Pt[i].Y * scale.Y + Pt0.Y);
        }
        return Pt;
    }

    public static PointF[] Leaves05(PointF Pt0, PointF scale)
    {
        int N = 3;
        PointF[] Pt = new PointF[] { new PointF(-1.9548599f, 24.13999f), new PointF(-9.191157f, 29.11217f), new PointF(-14.545741f, 37.48896f) };
        for (int i = 0; i < N; i++)
        {
            Pt[i] = new PointF(Pt[i].X * scale.X + Pt0.X, Pt[i].Y * scale.Y + Pt0.Y);
        }
        return Pt;
    }

    public static PointF[] Leaves06(PointF Pt0, PointF scale)
    {
        int N = 3;
        PointF[] Pt = new PointF[] { new PointF(-3.8804166f, 31.463017f), new PointF(-1.4560463f, 41.451424f), new PointF(-0.8741974f, 47.17294f) };
        for (int i = 0; i < N; i++)
        {
            Pt[i] = new PointF(Pt[i].X * scale.X + Pt0.X, Pt[i].Y * scale.Y + Pt0.Y);
        }
        return Pt;
    }

    public static PointF[] Leaves07(PointF Pt0, PointF scale)
    {
        int N = 3;
        PointF[] Pt = new PointF[] { new PointF(-11.535265f, 54.80226f), new PointF(-19.299412f, 60.846386f), new PointF(-23.08143f, 66.08303f) };
        for (int i = 0; i < N; i++)
        {
            Pt[i] = new PointF(Pt[i].X * scale.X + Pt0.X, Pt[i].Y * scale.Y + Pt0.Y);
        }
        return Pt;
    }

    public static PointF[] Leaves08(PointF Pt0, PointF scale)
    {
        int N = 3;
        PointF[] Pt = new PointF[] { new PointF(-11.153527f, 55.124874f), new PointF(-8.923107f, 61.719162f), new PointF(-7.37151f, 69.38017f) };
        for (int i = 0; i < N; i++)
        {
            Pt[i] = new PointF(Pt[i].X * scale.X + Pt0.X, Pt[i].Y * scale.Y + Pt0.Y);
        }
        return Pt;
    }

    public static PointF[] Leaves1(PointF Pt0, PointF scale)
    {
        int N = 6;
        PointF[] Pt = new PointF[] {new PointF(8.942413f, 92.78345f), new PointF(8.923105f, 87.93072f), 
            new PointF(10.060195f, 83.7535f), new PointF(12.568125f, 86.374916f), 
            new PointF(14.835149f, 88.9531f), new PointF(16.048206f, 90.65171f) };
        for (int i = 0; i < N; i++)
        {
            Pt[i] = new PointF(Pt[i].X * scale.X + Pt0.X, Pt[i].Y * scale.Y + Pt0.Y);
        }
        return Pt;
    }

    public static PointF[] Leaves2(PointF Pt0, PointF scale)
    {
        int N = 7;
        PointF[] Pt = new PointF[] {new PointF(2.6033063f, 74.86396f), new PointF(2.6109982f, 70.86136f), 
            new PointF(4.1632333f, 67.32432f), new PointF(7.7249293f, 62.13065f), 
            new PointF(9.942547f, 65.201195f), new PointF(11.818993f, 68.27174f), 
            new PointF(13.723863f, 73.52845f) };
        for (int i = 0; i < N; i++)
        {
            Pt[i] = new PointF(Pt[i].X * scale.X + Pt0.X, Pt[i].Y * scale.Y + Pt0.Y);
        }
        return Pt;
    }

    public static PointF[] Leaves3(PointF Pt0, PointF scale)
    {
        int N = 4;
        PointF[] Pt = new PointF[] {new PointF(8.155308f, 72.67169f), new PointF(10.185926f, 75.5519f), 
            new PointF(12.742832f, 79.02377f), new PointF(12.742832f, 79.02377f) };
        for (int i = 0; i < N; i++)
        {
            Pt[i] = new PointF(Pt[i].X * scale.X + Pt0.X, Pt[i].Y * scale.Y + Pt0.Y);
        }
        return Pt;
    }

    public static PointF[] Leaves4(PointF Pt0, PointF scale)
    {
        int N = 4;
        PointF[] Pt = new PointF[] {new PointF(2.0833306f, 58.224743f), new PointF(3.9032454f, 51.465057f), 
            new PointF(5.5671616f, 46.418148f), new PointF(6.387975f, 42.390717f) };
        for (int i = 0; i < N; i++)
        {
            Pt[i] = new PointF(Pt[i].X * scale.X + Pt0.X, Pt[i].Y * scale.Y + Pt0.Y);
        }
        return Pt;
    }

    public static PointF[] Leaves5(PointF Pt0, PointF scale)
    {
        int N = 5;
        PointF[] Pt = new PointF[] {new PointF(6.82258f, 45.991905f), new PointF(10.142954f, 51.98503f), 
            new PointF(11.78473f, 55.122746f), new PointF(13.00282f, 58.744717f), 
            new PointF(13.00282f, 58.744717f) };
        for (int i = 0; i < N; i++)
        {
            Pt[i] = new PointF(Pt[i].X * scale.X + Pt0.X, Pt[i].Y * scale.Y + Pt0.Y);
        }
        return Pt;
    }

    public static PointF[] Leaves6(PointF Pt0, PointF scale)
    {
        int N = 4;
        PointF[] Pt = new PointF[] {new PointF(2.086379f, 32.713207f), new PointF(1.6901165f, 26.769268f), 
            new PointF(1.6901165f, 23.599167f), new PointF(3.2727785f, 20.512842f) };
        for (int i = 0; i < N; i++)
        {
            Pt[i] = new PointF(Pt[i].X * scale.X + Pt0.X, Pt[i].Y * scale.Y + Pt0.Y);
        }
        return Pt;
    }

    /// <summary>
    /// Only the X and Z values of the Point3D Leaves7 appear here, so its varying Y is dropped.
    /// </summary>
    public static PointF[] Leaves7(PointF Pt0, PointF scale)
    {
        int N = 5;
        PointF[] Pt = new PointF[] {new PointF(4.2696977f, 28.114199f), new PointF(8.046251f, 31.382887f), 
            new PointF(9.980697f, 34.323242f), new PointF(12.379408f, 38.501644f), 
            new PointF(13.974255f, 40.638454f) };
        for (int i = 0; i < N; i++)
        {
            Pt[i] = new PointF(Pt[i].X * scale.X + Pt0.X, Pt[i].Y * scale.Y + Pt0.Y);
        }
        return Pt;
    }

    /// <summary>
    /// Returns Count points on a circle of radius Radius about (X0, Y0), spaced 2π/Count apart
    /// starting from Angle; with Count 4 and Angle 0 the angles are 0, π/2, π and 3π/2. The list is
    /// not closed, and callers draw each point as the end of a spoke from the center. Count 0 gives
    /// an empty array, because π/0 is infinity in double arithmetic and the loop never runs. A
    /// negative Count fails when the array is created.
    /// </summary>
    public static PointF[] Rays(int Count, float X0, float Y0, float Angle, float Radius)
    {
        PointF[] Pt = new PointF[Count];
        double angle;
        // offset is half the angular step and the loop doubles it. Fans and Stars use the same
        // half step to place points midway between rays.
        double offset = Math.PI / Count;
        for (int i = 0; i < Count; i++)
        {
            angle = Angle + 2 * i * offset;
            Pt[i] = new PointF(X0 + (float)(Radius * Math.Cos(angle)), Y0 + (float)(Radius * Math.Sin(angle)));
        }
        return Pt;
    }

    
    /// <summary>
    /// Returns a closed outline of Count rectangular arms radiating from (X0, Y0), each Ratio *
    /// Radius wide and reaching Radius along its ray. Each ray adds three points: the inner corner
    /// shared with the previous arm, then the two corners of its tip. The final entry repeats the
    /// first to close the outline. Count 0 yields one point at (0, 0), because the loop never runs
    /// and Pt[0] keeps its default.
    /// </summary>
    public static PointF[] Fans(int Count, float X0, float Y0, float Angle, float Radius, float Ratio)
    {
        PointF[] Pt = new PointF[3 * Count + 1];
        double angle;
        double offset = Math.PI / Count;
        // z0 is half the arm width; with Radius 1 and Ratio 0.25 it is 0.125.
        double z0 = 0.5 * Ratio * Radius;
        // z1 is how far along the bisector between two rays a point must be to lie z0 from both
        // rays. A point at distance d on a line at angle offset from a ray is d * sin(offset) from
        // it, so d = z0 / sin(offset). For Count 4 and z0 0.125, offset is π/4 and z1 ≈ 0.125 /
        // 0.7071 ≈ 0.177.
        var z1 = z0 / Math.Sin(offset);
        {
            double cosine, sine;
            for (int i = 0; i < Count; i++)
            {
                angle = Angle + 2 * i * offset;
                cosine = Math.Cos(angle);
        sine = Math.Sin(angle);
                // Inner corner on the bisector at angle - offset, where the edge of the previous
                // arm meets the edge of this one.
                Pt[3 * i] = new PointF((float)(X0 + z1 * Math.Cos(angle - offset)), (float)(Y0 + z1 * Math.Sin(angle - offset)));
                // Tip corner shifted z0 from the ray end in the direction (sin, -cos), a quarter
                // turn clockwise, toward the previous ray. The next point shifts the other way, so
                // the points go round the center in order of increasing angle without the outline
                // crossing itself.
                Pt[3 * i + 1] = new PointF(X0 + (float)(Radius * cosine + z0 * sine), Y0 + (float)(Radius * sine - z0 * cosine));
                // Opposite tip corner, shifted z0 a quarter turn counterclockwise, toward the next
                // arm's inner corner.
                Pt[3 * i + 2] = new PointF(X0 + (float)(Radius * cosine - z0 * sine), Y0 + (float)(Radius * sine + z0 * cosine));
            }
        }
        // Repeats the first point so the outline is explicitly closed. DrawOpenGL's triangle fan
        // relies on this to reach back to the first point.
        Pt[3 * Count] = new PointF(Pt[0].X, Pt[0].Y);
        return Pt;
    }

    
    /// <summary>
    /// Returns a closed star with Count outer points at Radius and Count inner points at Ratio *
    /// Radius, each inner point midway between two outer ones at angle + offset. Points alternate
    /// outer and inner, so the result has 2 * Count + 1 entries with the first repeated at the end;
    /// for Count 5 that is 11 points.
    /// </summary>
    public static PointF[] Stars(int Count, float X0, float Y0, float Angle, float Radius, float Ratio)
    {
        PointF[] Pt = new PointF[2 * Count + 1];
        double angle;
        double offset = Math.PI / Count;
        // z0 is the inner radius; Shape passes ratios below 1, for example about 0.382 for the
        // Pentagram.
        var z0 = Ratio * Radius;
        {
            for (int i = 0; i < Count; i++)
            {
                angle = Angle + 2 * i * offset;
                Pt[2 * i] = new PointF(X0 + (float)(Radius * Math.Cos(angle)), Y0 + (float)(Radius * Math.Sin(angle)));
                Pt[2 * i + 1] = new PointF(X0 + (float)(z0 * Math.Cos(angle + offset)), Y0 + (float)(z0 * Math.Sin(angle + offset)));
        }
        }
        // Closes the outline by repeating the first outer point.
        Pt[2 * Count] = new PointF(Pt[0].X, Pt[0].Y);
        return Pt;
    }

    /// <summary>
    /// Returns Count + 1 points: the vertices of a regular Count-sided polygon on a circle of
    /// radius Radius about (X0, Y0), starting at Angle, with the first vertex repeated to close it.
    /// </summary>
    public static PointF[] Polygons(int Count, float X0, float Y0, float Angle, float Radius)
    {
        PointF[] Pt = new PointF[Count + 1];
        double angle;
        double offset = Math.PI / Count;
        for (int i = 0; i < Count; i++)
        {
            angle = Angle + 2 * i * offset;
            Pt[i] = new PointF(X0 + (float)(Radius * Math.Cos(angle)), Y0 + (float)(Radius * Math.Sin(angle)));
        }
        Pt[Count] = new PointF(Pt[0].X, Pt[0].Y);
        return Pt;
    }

    /// <summary>
    /// Returns a closed four-sided outline whose top edge is narrower than its bottom. With Radius
    /// 1 the vertices are about (0.289, 0.5), (-0.289, 0.5), (-0.866, -0.5) and (0.866, -0.5), then
    /// the first again.
    /// </summary>
    public static PointF[] Trapezoidal(float X0, float Y0, float Radius)
    {
        PointF[] Pt = new PointF[5];

        var offset = Math.PI / 6;   //30 deg
        // x1 places the top two points, at 60 and 120 degrees, 0.5 * Radius above the center, as
        // far above as the bottom two at 210 and 330 degrees lie below it. x1 * sin(60°) = 0.5 *
        // Radius gives x1 ≈ 0.577 * Radius.
        var x1 = 0.5 * Radius / Math.Sin(2 * offset);
        Pt[0] = new PointF(X0 + (float)(x1 * Math.Cos(2 * offset)), Y0 + (float)(x1 * Math.Sin(2 * offset)));
        Pt[1] = new PointF(X0 + (float)(x1 * Math.Cos(4 * offset)), Y0 + (float)(x1 * Math.Sin(4 * offset)));
        Pt[2] = new PointF(X0 + (float)(Radius * Math.Cos(7 * offset)), Y0 + (float)(Radius * Math.Sin(7 * offset)));
        Pt[3] = new PointF(X0 + (float)(Radius * Math.Cos(11 * offset)), Y0 + (float)(Radius * Math.Sin(11 * offset)));
        Pt[4] = new PointF(Pt[0].X, Pt[0].Y);

        return Pt;
    }

    /// <summary>
    /// Maps a style to its point list around (X0, Y0) scaled by Radius, or null for None and for
    /// any value without a case. DrawGDI and DrawShape call it with center (0, 0) and radius 1 and
    /// scale the result themselves. DrawOpenGL passes the projected center and radius. Each
    /// caller's switch must agree with the generator each style uses here, since that decides
    /// whether the list is a closed outline, a set of spoke ends or an open polyline.
    /// </summary>
    public static PointF[] Shape(SymbolStyle style, float X0, float Y0, float Radius)
    {
        double ratio;
        // offset is 45 degrees here. 2 * offset puts a figure's first point straight up at 90
        // degrees, and -offset or -2 * offset turn it clockwise.
        float offset = (float)(Math.PI / 4);

        switch (style)
        {
            case SymbolStyle.None:
                return (null);

            case SymbolStyle.VertBar:
                // Two rays at 90 and 270 degrees, giving a vertical bar through the center.
                return Rays(2, X0, Y0, 2 * offset, Radius);

            case SymbolStyle.HorzBar:
                return Rays(2, X0, Y0, 0, Radius);

            case SymbolStyle.Slash:
                return Rays(2, X0, Y0, offset, Radius);

            case SymbolStyle.BackSlash:
                return Rays(2, X0, Y0, -offset, Radius);

            case SymbolStyle.TriRadial:
                // Rays, Fans, Stars and Polygons called with Angle 2 * offset start straight up,
                // so the tri-radial, triangle, pentagon and similar figures point upward.
                return Rays(3, X0, Y0, 2 * offset, Radius);

            case SymbolStyle.Cross:
                return Rays(4, X0, Y0, 0, Radius);

            case SymbolStyle.XCross:
                return Rays(4, X0, Y0, offset, Radius);

            case SymbolStyle.PentaRadial:
                return Rays(5, X0, Y0, 2 * offset, Radius);

            case SymbolStyle.Asterisk:
                return Rays(6, X0, Y0, 2 * offset, Radius);

            case SymbolStyle.VertBar2:
                // The styles with a 2 suffix use Fans with arms a quarter of Radius wide, so they
                // give filled arms instead of bare spokes.
                return Fans(2, X0, Y0, 2 * offset, Radius, 0.25f);

            case SymbolStyle.HorzBar2:
                return Fans(2, X0, Y0, 0, Radius, 0.25f);

            case SymbolStyle.Slash2:
                return Fans(2, X0, Y0, offset, Radius, 0.25f);

            case SymbolStyle.BackSlash2:
                return Fans(2, X0, Y0, -offset, Radius, 0.25f);

            case SymbolStyle.TriRadial2:
                return Fans(3, X0, Y0, 2 * offset, Radius, 0.25f);

            case SymbolStyle.Cross2:
                return Fans(4, X0, Y0, 0, Radius, 0.25f);

            case SymbolStyle.XCross2:
                return Fans(4, X0, Y0, offset, Radius, 0.25f);

            case SymbolStyle.PentaRadial2:
                return Fans(5, X0, Y0, 2 * offset, Radius, 0.25f);

            case SymbolStyle.Asterisk2:
                return Fans(6, X0, Y0, 2 * offset, Radius, 0.25f);

            case SymbolStyle.TriStar:
                // The ratio sets the star's inner radius as a fraction of the outer: about 0.261
                // for three points, 0.276 for four, 0.382 for five and 0.577 for six. The five-
                // and six-point values equal the inner-to-outer ratio of a regular pentagram and
                // hexagram, whose edges lie on lines joining alternate outer points.
                ratio = Math.Sin(Math.PI / 24) / Math.Sin(20 * Math.PI / 24);
                return Stars(3, X0, Y0, 2 * offset, Radius, (float)ratio);

            case SymbolStyle.FourStar:
                ratio = Math.Sin(Math.PI / 16) / Math.Sin(12 * Math.PI / 16);
                return Stars(4, X0, Y0, 2 * offset, Radius, (float)ratio);

            case SymbolStyle.Pentagram:
                ratio = Math.Sin(Math.PI / 10) / Math.Sin(7 * Math.PI / 10);
                return Stars(5, X0, Y0, 2 * offset, Radius, (float)ratio);

            case SymbolStyle.Hexagram:
                ratio = Math.Sin(Math.PI / 6) / Math.Sin(2 * Math.PI / 3);
                return Stars(6, X0, Y0, 2 * offset, Radius, (float)ratio);

            // The circle is approximated by a 36-sided polygon with vertices 10 degrees apart, so
            // every drawing path treats it like any other closed outline.
            case SymbolStyle.Circle:
                return Polygons(36, X0, Y0, 0, Radius);

            case SymbolStyle.Trapezoidal:
                return Trapezoidal(X0, Y0, Radius);

            case SymbolStyle.Triangle:
                return Polygons(3, X0, Y0, 2 * offset, Radius);

            case SymbolStyle.InvertedTriangle:
                // -2 * offset starts at -90 degrees, so the triangle's apex points down.
                return Polygons(3, X0, Y0, -2 * offset, Radius);

            case SymbolStyle.Square:
                // Starting at 45 degrees puts the vertices on the diagonals, so the edges are
                // axis-aligned and each side is √2 * Radius long. RotatedSquare below starts at 0
                // and so stands on a corner.
                return Polygons(4, X0, Y0, offset, Radius);

            case SymbolStyle.RotatedSquare:
                return Polygons(4, X0, Y0, 0, Radius);

            case SymbolStyle.Pentagon:
                return Polygons(5, X0, Y0, 2 * offset, Radius);

            case SymbolStyle.Hexagon:
                return Polygons(6, X0, Y0, 2 * offset, Radius);

            case SymbolStyle.North:
                // The letter tables live in the unit square. The loop maps each coordinate c to
                // center + (2c - 1) * Radius, so 0 lands at -Radius and 1 at +Radius. These four
                // points trace the strokes of an N: from bottom left, up, diagonally down, and up
                // again.
                var north = new PointF[]
                    {
                        new PointF((1f/8f), 0), new PointF((1f/8f), 1), 
                        new PointF(7f/8f, 0), new PointF(7f/8f, 1) 
                    };
                for (var i = 0; i < north.Length; i++)
                {
                    north[i].X = X0 + (2 * north[i].X - 1) * Radius;
                    north[i].Y = Y0 + (2 * north[i].Y - 1) * Radius;
                }
                return north;

            case SymbolStyle.East:
                // Traces an E as one polyline: the top bar right to left, down to the middle, out
                // and back along the middle bar, then down and along the bottom bar.
                var east = new PointF[] 
                    {
                        new PointF(7f/8f, 1), new PointF((1f/8f), 1), 
                        new PointF((1f/8f), 0.5f),
                        new PointF(7f/8f, 0.5f), 
                        new PointF((1f/8f), 0.5f),
                        new PointF((1f/8f), 0), 
                        new PointF(7f/8f, 0) 
                    };
                for (var i = 0; i < east.Length; i++)
                {
                    east[i].X = X0 + (2 * east[i].X - 1) * Radius;
                    east[i].Y = Y0 + (2 * east[i].Y - 1) * Radius;
                }
                return east;

            case SymbolStyle.West:
                // Traces a W from top left through two bottom points and a middle peak to top
                // right.
                var west = new PointF[] 
                    {
                        new PointF(0, 1), new PointF(0.25f, 0), new PointF(0.5f, 0.5f), 
                        new PointF(0.75f, 0), new PointF(1, 1) 
                    };
                for (var i = 0; i < west.Length; i++)
                {
                    west[i].X = X0 + (2 * west[i].X - 1) * Radius;
                    west[i].Y = Y0 + (2 * west[i].Y - 1) * Radius;
                }
                return west;


            case SymbolStyle.South:
                // Thirty points in the unit square trace an S: from upper right over the top,
                // through the center (0.5, 0.5), then down and round to lower left.
                var bullseye = new PointF[] 
                    {
                        new PointF(0.8462f, 0.8462f),
                        new PointF(0.7500f, 0.9363f), 
                        new PointF(0.7047f, 0.9594f), 
                        new PointF(0.6169f, 0.9877f), 
                        new PointF(0.5000f, 1.0000f), 
                        new PointF(0.4312f, 0.9956f), 
                        new PointF(0.3404f, 0.9759f), 
                        new PointF(0.2500f, 0.9363f), 
                        new PointF(0.2000f, 0.9000f), 
                        new PointF(0.1356f, 0.7999f), 
                        new PointF(0.1250f, 0.7500f), 
                        new PointF(0.1632f, 0.6510f), 
                        new PointF(0.2344f, 0.5982f), 
                        new PointF(0.3306f, 0.555f), 
                        new PointF(0.5000f, 0.5000f), 
                        new PointF(0.5583f, 0.4822f), 
                        new PointF(0.6696f, 0.4448f), 
                        new PointF(0.7659f, 0.4016f), 
                        new PointF(0.8370f, 0.3488f), 
                        new PointF(0.8750f, 0.2500f), 
                        new PointF(0.8643f, 0.2000f), 
                        new PointF(0.8000f, 0.1000f), 
                        new PointF(0.7500f, 0.0631f), 
                        new PointF(0.6599f, 0.0235f), 
                        new PointF(0.5690f, 0.0041f), 
                        new PointF(0.5000f, 0.0000f), 
                        new PointF(0.3830f, 0.0124f), 
                        new PointF(0.2952f, 0.0406f), 
                        new PointF(0.2000f, 0.1000f), 
                        new PointF(0.1538f, 0.1538f) 
                    };
                for (var i = 0; i < bullseye.Length; i++)
                {
                    bullseye[i].X = X0 + (2 * bullseye[i].X - 1) * Radius;
                    bullseye[i].Y = Y0 + (2 * bullseye[i].Y - 1) * Radius;
                }
                return bullseye;


            case SymbolStyle.Flow:
                // These coordinates are already in [-1, 1], so they are scaled by Radius without
                // the unit-square remap. The first five points close a square; the strip then runs
                // one diagonal, retraces the top edge and runs the other diagonal, giving a square
                // with both diagonals in one polyline.
                var flow = new PointF[]
                    {
                        new PointF(-1, -1), new PointF(1, -1), new PointF(1, 1), new PointF(-1, 1),
                        new PointF(-1, -1), new PointF(1, 1), 
                        new PointF(-1, 1), new PointF(1, -1)
                    };
                for (var i = 0; i < flow.Length; i++)
                {
                    flow[i].X = X0 + flow[i].X * Radius;
                    flow[i].Y = Y0 + flow[i].Y * Radius;
                }
                return flow;

            case SymbolStyle.WithdrawalReturn:
                // offset is reused as the 15-degree arc step; its 45-degree value is not used
                // again in this case.
                offset = (float)(Math.PI / 12);
                float x;

                // Builds 36 points as four wedges. Each wedge goes from the center out to an arc
                // of seven points 15 degrees apart, 90 degrees in all, and back to the center. The
                // arcs start at 45, 135, 225 and 315 degrees, so together they make a full circle,
                // and the lines to the center form an X inside it.
                var wawa = new List<PointF>();
                for (int i = 0; i < 4; i++)
                {
                    // Each wedge starts at an odd multiple of 45 degrees and six 15-degree steps
                    // bring it to the next one, so adjacent arcs meet end to end.
                    x = (2 * i + 1) * (float)(Math.PI / 4);

                    wawa.Add(new PointF(X0, Y0));
        for (var j = 0; j < 7; j++)
                    {
                        wawa.Add(new PointF(X0 + Radius * (float)Math.Cos(x),
                            Y0 + Radius  * (float)Math.Sin(x)));
                        x = x + offset;
                    }
                    wawa.Add(new PointF(X0, Y0));
                }
                return wawa.ToArray();

            case SymbolStyle.Structure:
                // An equilateral triangle with side 2 * Radius and its centroid at the center. In
                // units of Radius, 1.1548 is 2/√3 and 0.5774 is 1/√3, so the apex lies twice as
                // far above the center as the base lies below it.
                var structure = new PointF[]
                    {
                        new PointF(0, 1.1548f), new PointF(-1, -0.5774f), 
                        new PointF(1, -0.5774f), new PointF(0, 1.1548f)
                    };
                for (var i = 0; i < structure.Length; i++)
                {
                    structure[i].X = X0 + structure[i].X * Radius;
                    structure[i].Y = Y0 + structure[i].Y * Radius;
                }
                return (structure);

            case SymbolStyle.JetPlume:
                // A diamond with vertices at distance Radius on the axes, closed. The strip then
                // runs down the vertical diagonal, back along the lower-left edge, and across the
                // horizontal diagonal.
                var jetplume = new PointF[]
                    {
                        new PointF(0, 1), new PointF(-1, 0), new PointF(0, -1), new PointF(1, 0), new PointF(0, 1), 
                        new PointF(0, -1), new PointF(-1, 0), new PointF(1, 0)
                    };
                for (var i = 0; i < jetplume.Length; i++)
                {
                    jetplume[i].X = X0 + jetplume[i].X * Radius;
                    jetplume[i].Y = Y0 + jetplume[i].Y * Radius;
                }
                return (jetplume);


            // Any style value without a case here, including numeric values outside the named
            // members, gets null, and each drawing method here treats that as nothing to draw.
            default:
                return (null);
        }
    }

    /// <summary>
    /// Draws one symbol with GDI+ centered at (x0, y0) with half-size Radius. It takes the
    /// unit-radius outline from Shape, scales and translates it, and flips Y. Figures that point up
    /// in Shape therefore also point up on a surface whose Y grows downward. A null pen skips the
    /// outline and a null brush skips the fill.
    /// </summary>
    public static void DrawGDI(System.Drawing.Graphics grf, Pen pen, Brush brush,
            SymbolStyle style, float x0, float y0, float Radius)
    {
        var pts = Shape(style, 0, 0, 1);
        if (pts == null) return;

        var xy = new PointF[pts.Length];
        for (var i = 0; i < pts.Length; i++)
        {
            // Example: Radius 10, center (50, 50) and unit point (0, 1) give (50, 40), ten pixels
            // above the center.
            xy[i] = new PointF((float)(x0 + Radius * pts[i].X), (float)(y0 - Radius * pts[i].Y));
        }

        switch (style)
        {
            case SymbolStyle.Circle:
            case SymbolStyle.Triangle:
            case SymbolStyle.InvertedTriangle:
            case SymbolStyle.Square:
            case SymbolStyle.RotatedSquare:
            case SymbolStyle.Trapezoidal:
            case SymbolStyle.Pentagon:
            case SymbolStyle.Hexagon:
            case SymbolStyle.Hexagram:
            case SymbolStyle.Pentagram:
            case SymbolStyle.FourStar:
            case SymbolStyle.TriStar:
            case SymbolStyle.Asterisk2:
            case SymbolStyle.PentaRadial2:
            case SymbolStyle.XCross2:
            case SymbolStyle.Cross2:
            case SymbolStyle.TriRadial2:
            case SymbolStyle.BackSlash2:
            case SymbolStyle.Slash2:
            case SymbolStyle.HorzBar2:
            case SymbolStyle.VertBar2:
                // Closed outlines from Polygons, Stars, Fans and Trapezoidal; the fill goes first
                // so the outline is drawn on top of it.
                if (brush != null)
                {
                    grf.FillPolygon(brush, xy);
                }
                if (pen != null)
                {
                    grf.DrawPolygon(pen, xy);
                }
                return;

            case SymbolStyle.Asterisk:
            case SymbolStyle.PentaRadial:
            case SymbolStyle.XCross:
            case SymbolStyle.Cross:
            case SymbolStyle.TriRadial:
            case SymbolStyle.BackSlash:
            case SymbolStyle.Slash:
            case SymbolStyle.HorzBar:
            case SymbolStyle.VertBar:
                // Open ray lists: one line runs from the center to each point, so Cross gives four
                // spokes and a bar gives two opposite ones.
                if (pen != null)
                {
                    var p = new PointF(x0, y0);
                    for (var i = 0; i < xy.Length; i++)
                    {
                        grf.DrawLine(pen, p, xy[i]);
                    }
                }
                return;

            case SymbolStyle.North:
            case SymbolStyle.East:
            case SymbolStyle.West:
            case SymbolStyle.South:
                // The compass styles are drawn as text in a fixed 10-pixel bold font, not from
                // their point tables. The text's top-left corner is at (x0, y0), so the letter
                // sits below and to the right of the point. Only the brush is used.
                var f = new Font(StringConstants.FontName, 10, FontStyle.Bold, GraphicsUnit.Pixel);
                if (brush != null)
                {
                    grf.DrawString(style == SymbolStyle.North ? "N" : style == SymbolStyle.East ? "E" : style == SymbolStyle.West ? "W" : "S", f, brush, x0, y0);
                }
                break;

            case SymbolStyle.Flow:
            case SymbolStyle.WithdrawalReturn:
            case SymbolStyle.Structure:
            case SymbolStyle.JetPlume:
                // Drawn as one open polyline through all points in the order Shape produced them.
                if (pen != null)
                {
                    grf.DrawLines(pen, xy);
                }
                return;

            case SymbolStyle.None:
                return;

            default:
                return;
        }
        // Reached only from the compass-letter case, the one branch that ends with break; every
        // other branch returns first.
        grf.Flush();
    }

    /// <summary>
    /// Draws a symbol by integer code into gfx. Codes above 30 are rendered as a single red text
    /// character on a black square, codes 0 to 30 go through Shape, and negative codes draw
    /// nothing. size is the symbol's full width, so the outline radius is size / 2.
    /// </summary>
    public static void DrawShape(System.Drawing.Graphics gfx, Pen? pen, Brush? brush, int idx, float x, float y, float size)
    {
        if (idx < 0) return;
        float scale, dx, dy;

        // draw symbol with text
        if (idx > 30)
        {
            // The default text is the character whose code is idx, so 65 gives "A". If idx also
            // equals a compass style, that style's letter replaces it.
            var L = new string((char)idx, 1);
            switch ((SymbolStyle)idx)
            {
                case SymbolStyle.North:
                    L = "N";
                    break;
                case SymbolStyle.East:
                    L = "E";
                    break;
                case SymbolStyle.West:
                    L = "W";
                    break;
                case SymbolStyle.South:
                    L = "S";
                    break;
            }


            // The font starts at size; the text is measured so the font can be rescaled to fit in
            // a size by size square.
            var font = new Font(StringConstants.FontName, size, FontStyle.Bold);
            var sz = gfx.MeasureString(L, font);

            // vertical & horizontal scalers
            dx = size / sz.Height;
            dy = size / sz.Width;

            // The smaller factor keeps both dimensions within size. With size 20 and text measured
            // 30 wide and 24 high, the factors are 20/24 ≈ 0.833 and 20/30 ≈ 0.667. The font is
            // therefore rebuilt at 0.667 of its size, about 13.3.
            scale = Math.Min(dx, dy);

            // This constructor takes only the family and size, so the rebuilt font is regular, not
            // bold. The text is measured again because the centering below needs the new size.
            font = new Font(font.FontFamily, scale * font.Size);
            sz = gfx.MeasureString(L, font);

            // The black square is filled from the surface origin, not around (x, y). Bitmap calls
            // this with x and y at size / 2, so there the square covers the whole image.
            gfx.FillRectangle(Brushes.Black, 0, 0, size, size);
            // Centers the text on (x, y) using the second measurement; the text is always red, and
            // the pen and brush are not used in this branch.
            gfx.DrawString(L, font, new SolidBrush(Color.Red),
                x - sz.Width / 2, y - sz.Height / 2);
        }
        else
        {
            var r = size / 2;
            var pts = Shape((SymbolStyle)idx, 0, 0, 1);

            // idx is at most 30 here, so this returns whenever Shape has no outline for the style.
            if (idx <= 30 && pts == null) return;

            var xy = new PointF[pts.Length];
            for (var i = 0; i < pts.Length; i++)
            {
                // Same scaling and Y flip as in DrawGDI, with r = size / 2 as the radius.
                xy[i] = new PointF((float)(x + r * pts[i].X), (float)(y - r * pts[i].Y));
            }

            // star-based symbols
            if (idx >= 22 && idx <= 30)
            {
                // Codes 22 to 30 get lines from the center to each point; which styles those codes
                // name depends on the SymbolStyle values.
                var p = new PointF(x, y);
                for (var i = 0; i < xy.Length; i++)
                {
                    if (pen != null)
                    {
                        gfx.DrawLine(pen, p, xy[i]);
                    }
                }
            }
            else
            {
                // All other codes from 0 to 30 are filled and outlined as a polygon, the same way
                // DrawGDI handles closed outlines.
                if (brush != null)
                {
                    gfx.FillPolygon(brush, xy);
                }

                // Only the outline call is guarded. A failing DrawPolygon is reported on the
                // console and the method returns normally, while an exception from FillPolygon
                // still propagates.
                try
                {
                    if (pen != null)
                    {
                        gfx.DrawPolygon(pen, xy);
                    }
                }
                catch
                {
                    Console.WriteLine("DrawPolygon failed!");
                }
            }

        }
    }





    /// <summary>
    /// Makes a texture for one style. A non-null brush is replaced by a new SolidBrush of the same
    /// color before it is passed on, and Radius becomes the bitmap's full width and height in
    /// pixels.
    /// </summary>
    public static int SymbolTexture(Pen pen, SolidBrush brush,
            SymbolStyle style, float Radius)
    {
        if (brush != null)
        {
            return GenerateSymbolTexture(pen, new SolidBrush(brush.Color), style, Radius);
        }

        return GenerateSymbolTexture(pen, null, style, Radius);
    }
    /// <summary>
    /// Draws one symbol in OpenGL immediate mode at a point given in source coordinates. The center
    /// and a point offset by radius in X both go through viewer.Forward with trans, and the
    /// projected X difference becomes the symbol radius. Shape is then called at the projected
    /// center with no Y flip, and every vertex is placed at the projected depth zz0.
    /// </summary>
    public static void DrawOpenGL(Viewer viewer, ICoordinateTransformation trans, Pen pen, SolidBrush brush,
            SymbolStyle style, double x0, double y0, double z0, float radius)
    {
        // obtain xy location in projected units
        viewer.Forward(x0, y0, z0, out var xx0, out var yy0, out var zz0, trans);

        // find the distance in projected distance of a 1 pixel size.
        viewer.Forward(x0 + radius, y0, z0, out var dxx0, out var dyy0, out var dzz0, trans);
        double r = 0;
        // Only the X change is used, so r follows the projection's horizontal scale at this point,
        // and a different vertical scale does not stretch the symbol. If dxx0 is less than xx0, r
        // is negative and every point is mirrored through the center, turning the figure by 180
        // degrees.
        r = dxx0 - xx0;

        var pts = Shape(style, (float)xx0, (float)yy0, (float)r);
        if (pts == null) return;
        // Styles with no case in this switch leave it without drawing.
        switch (style)
        {
            case SymbolStyle.Circle:
            case SymbolStyle.Triangle:
            case SymbolStyle.InvertedTriangle:
            case SymbolStyle.Square:
            case SymbolStyle.RotatedSquare:
            case SymbolStyle.Trapezoidal:
            case SymbolStyle.Pentagon:
            case SymbolStyle.Hexagon:
            case SymbolStyle.Hexagram:
            case SymbolStyle.Pentagram:
            case SymbolStyle.FourStar:
            case SymbolStyle.TriStar:
            case SymbolStyle.Asterisk2:
            case SymbolStyle.PentaRadial2:
            case SymbolStyle.XCross2:
            case SymbolStyle.Cross2:
            case SymbolStyle.TriRadial2:
            case SymbolStyle.BackSlash2:
            case SymbolStyle.Slash2:
            case SymbolStyle.HorzBar2:
            case SymbolStyle.VertBar2:
                // Fill for closed outlines. Blending is switched on only around the primitive and
                // off afterward, so the brush color's alpha is honored without leaving blend state
                // on for later drawing.
                if (brush != null)
                {
                    Viewer.SetLineStyle(pen);
                    GL.Color4(brush.Color);
                    GL.Enable(EnableCap.Blend);
                    GL.BlendFunc(BlendingFactor.SrcAlpha, BlendingFactor.OneMinusSrcAlpha);
                    // The fan starts at the projected center and then runs round the closed
                    // outline, so each triangle joins the center to one edge. This fills these
                    // figures correctly because every edge is in plain view of the center, and the
                    // repeated last point closes the final triangle.
                    GL.Begin(PrimitiveType.TriangleFan);
                    GL.Vertex3(xx0, yy0, zz0);
                    for (var i = 0; i < pts.Length; i++)
                    {
                        GL.Vertex3(pts[i].X, pts[i].Y, zz0);
                    }
                    GL.End();
                    GL.Disable(EnableCap.Blend);

                }
                if (pen != null)
                {
                    // Outline for the same styles. This branch makes no GL.Color4 call, so it
                    // draws in whatever color is current, as left by the brush branch or by
                    // Viewer.SetLineStyle.
                    Viewer.SetLineStyle(pen);
                    GL.Enable(EnableCap.Blend);
                    GL.BlendFunc(BlendingFactor.SrcAlpha, BlendingFactor.OneMinusSrcAlpha);
                    // LineLoop closes the figure on its own; because the list already repeats its
                    // first point, the closing segment has zero length.
                    GL.Begin(PrimitiveType.LineLoop);
                    for (var i = 0; i < pts.Length; i++)
                    {
                        GL.Vertex3(pts[i].X, pts[i].Y, zz0);
                    }
                    GL.End();
                    GL.Disable(EnableCap.Blend);
                }
                break;

            case SymbolStyle.Asterisk:
            case SymbolStyle.PentaRadial:
            case SymbolStyle.XCross:
            case SymbolStyle.Cross:
            case SymbolStyle.TriRadial:
            case SymbolStyle.BackSlash:
            case SymbolStyle.Slash:
            case SymbolStyle.HorzBar:
            case SymbolStyle.VertBar:
                // Spoke styles: GL_LINES takes vertices in pairs, so sending the center before
                // each point forms one separate center-to-point segment per point.
                if (pen != null)
                {
                    Viewer.SetLineStyle(pen);
                    GL.LineWidth(pen.Width);
                    GL.Color4(pen.Color);
                    GL.Enable(EnableCap.Blend);
                    GL.BlendFunc(BlendingFactor.SrcAlpha, BlendingFactor.OneMinusSrcAlpha);
                    GL.Begin(PrimitiveType.Lines);
                    for (var i = 0; i < pts.Length; i++)
                    {
                        GL.Vertex3(xx0, yy0, zz0);
                        GL.Vertex3(pts[i].X, pts[i].Y, zz0);
                    }
                    GL.End();
                    GL.Disable(EnableCap.Blend);
                }
                break;

            case SymbolStyle.North:
            case SymbolStyle.East:
            case SymbolStyle.West:
            case SymbolStyle.South:
            case SymbolStyle.Flow:
            case SymbolStyle.WithdrawalReturn:
            case SymbolStyle.Structure:
            case SymbolStyle.JetPlume:
                // Open polylines drawn as one line strip. Unlike DrawGDI, the compass styles are
                // drawn here from their letter stroke tables instead of as text.
                if (pen != null)
                {
                    Viewer.SetLineStyle(pen);
                    GL.LineWidth(pen.Width);
                    GL.Color4(pen.Color);
                    GL.Enable(EnableCap.Blend);
                    GL.BlendFunc(BlendingFactor.SrcAlpha, BlendingFactor.OneMinusSrcAlpha);
                    GL.Begin(PrimitiveType.LineStrip);
                    for (var i = 0; i < pts.Length; i++)
                    {
                        GL.Vertex3(pts[i].X, pts[i].Y, zz0);
                    }
                    GL.End();
                    GL.Disable(EnableCap.Blend);
                }
                break;

            case SymbolStyle.None:
                break;
        }
    }

    

    /// <summary>
    /// Renders one symbol into a new size by size bitmap cleared to white, with DrawShape drawing
    /// it centered at full width size. size is truncated, so 15.7 gives a 15-pixel image; a size
    /// below 1 gives a zero dimension, which the Bitmap constructor rejects.
    /// </summary>
    public static Bitmap Bitmap(Pen pen, Brush brush, SymbolStyle style, float size)
    {
        var ptLoc = 0.5f * size;


        var img = new Bitmap((int)size, (int)size);
        var gfx = System.Drawing.Graphics.FromImage(img);
            gfx.Clear(Color.White);

            // ptLoc is half of size, so the symbol is centered, and 2 * ptLoc passes the full size
            // back as DrawShape's width.
            DrawShape(gfx, pen, brush, (int)style, ptLoc, ptLoc, 2 * ptLoc);

            // automatically call MakeTransparent for all white pixels
            img.MakeTransparent();

        return img;
    }

    /// <summary>
    /// Uploads one rendered symbol as a 2D texture and returns its GL texture name; a GL context
    /// must be current on the calling thread. Only mip level 0 is uploaded, with linear filtering,
    /// and the texture is still bound to the Texture2D target when the method returns.
    /// </summary>
    public static int GenerateSymbolTexture(Pen pen, Brush brush,
        SymbolStyle style, float size)
    {
        var img = Bitmap(pen, brush, style, size);

        const TextureTarget target = TextureTarget.Texture2D;

        GL.Enable(EnableCap.Texture2D);

        // generate texture
        var texture = GL.GenTexture();
        GL.BindTexture(target, texture);
        // Modulate multiplies the texture's colors by the current color when the texture is
        // applied, so a white current color shows the symbol's own colors.
        GL.TexEnv(TextureEnvTarget.TextureEnv, TextureEnvParameter.TextureEnvMode, (int)TextureEnvMode.Modulate);

        // A linear minifying filter needs no mipmaps. The default minifying filter uses them, and
        // with only level 0 uploaded the texture would be incomplete without this setting.
        GL.TexParameter(target, TextureParameterName.TextureMinFilter, (int)TextureMagFilter.Linear);
        GL.TexParameter(target, TextureParameterName.TextureMagFilter, (int)TextureMagFilter.Linear);

        // Locking as 32-bit ARGB gives four bytes per pixel, stored in memory as blue, green, red,
        // alpha on little-endian machines, which is why the upload declares Bgra. Rows of
        // four-byte pixels also match OpenGL's default four-byte row alignment.
        var data = img.LockBits(new Rectangle(0, 0, img.Width, img.Height),
            ImageLockMode.ReadOnly, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
        // The bitmap's first row is its top, and OpenGL takes the first row as texture coordinate
        // t = 0, so the image's top is at t = 0.
        GL.TexImage2D(target, 0, PixelInternalFormat.Rgba, data.Width, data.Height, 0,
            OpenTK.Graphics.OpenGL.PixelFormat.Bgra, PixelType.UnsignedByte, data.Scan0);
        // Blocks until OpenGL has processed the upload, before the locked bitmap memory is
        // released.
        GL.Finish();
        img.UnlockBits(data);

        GL.Disable(EnableCap.Texture2D);

        // Reads and discards any pending error flag so it is not reported against later GL calls.
        GL.GetError();
        return texture;
    }

    /// <summary>
    /// Renders and uploads one texture per SymbolStyle name into Textures, so Textures[j] is the
    /// texture for the style whose numeric value is j. This lines up only when the enum values run
    /// from 0 to one less than the number of names without gaps.
    /// </summary>
    public void GenerateAllSymbolTextures(Pen pen, Brush brush, float size)
    {
        // The number of names, not the largest value, sets the array length.
        var m = System.Enum.GetNames(typeof(SymbolStyle)).Length;
        Textures = new int[m];
        for (var j = 0; j < m; j++)
        {
            // Every style goes through Bitmap and GenerateSymbolTexture with the same pen, brush
            // and size. A code above 30 comes out as a red character on black, as in DrawShape.
            Textures[j] = GenerateSymbolTexture(pen, brush, (SymbolStyle)j, size);
        }
    }
}
