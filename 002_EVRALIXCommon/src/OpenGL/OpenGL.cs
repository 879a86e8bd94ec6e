using System;
using OpenTK.Graphics.OpenGL;
using OpenTK.Mathematics;

namespace EVRALIX.Common.OpenGL;

public class Math3D
{
    // Multiplies a 4D vector by a 4x4 matrix
    public static Vector4 Multiply(Matrix4 m, Vector4 v)
    {
        return new Vector4
        (
            m.M11 * v.X + m.M12 * v.Y + m.M13 * v.Z + m.M14 * v.W,
            m.M21 * v.X + m.M22 * v.Y + m.M23 * v.Z + m.M24 * v.W,
            m.M31 * v.X + m.M32 * v.Y + m.M33 * v.Z + m.M34 * v.W,
            m.M41 * v.X + m.M42 * v.Y + m.M43 * v.Z + m.M44 * v.W
        );
    }


    // Multiplies a 3D vector by a 4x4 matrix
    public static Vector3 Multiply(Matrix4 m, Vector3 v)
    {
        // The fourth row and column are ignored, so translation is dropped and only the 3x3 part
        // is applied.
        return new Vector3
        (
            m.M11 * v.X + m.M12 * v.Y + m.M13 * v.Z,
            m.M21 * v.X + m.M22 * v.Y + m.M23 * v.Z,
            m.M31 * v.X + m.M32 * v.Y + m.M33 * v.Z
        );
    }

    // Rotates a vector about an axis by a specified angle
    public static Vector4 Rotate(Vector3 u, float angle, Vector3 v)
    {
        Vector4 t = new Vector4(u, 1);
        Matrix4 R = RotationMatrix(angle, v);

        return Multiply(R, t);
    }

    // Rotates a position in the x-y axes about the z axis
    public static Vector4 Rotate(Vector2 u, float angle)
    {
        // W = 1 marks a position. Rotation about z leaves Z at 0.
        Vector4 t = new Vector4(u.X, u.Y, 0, 1);
        Matrix4 R = RotationMatrix(angle, new Vector3(0, 0, 1));

        return Multiply(R, t);
    }

    // Returns a 4x4 bias matrix
    public static Matrix4 BiasMatrix()
    {
        // In row-vector form this maps -1..1 to 0..1 on each axis. For example, -1 becomes 0 and 1
        // becomes 1.
        return new Matrix4
        (
            0.5f, 0.0f, 0.0f, 0.0f,
            0.0f, 0.5f, 0.0f, 0.0f,
            0.0f, 0.0f, 0.5f, 0.0f,
            0.5f, 0.5f, 0.5f, 1.0f
        );
    }

    // Returns the inverse of a 4x4 bias matrix
    public static Matrix4 BiasMatrixInverse()
    {
        // This undoes BiasMatrix: 0 maps back to -1 and 1 maps back to 1.
        return new Matrix4
        (
            2f, 0f, 0f, 0f,
            0f, 2f, 0f, 0f,
            0f, 0f, 2f, 0f,
            -1f, -1f, -1f, 1f
        );
    }

    // Returns a view matrix from a right handed coordinate system defined by three axes x, y, z
    public static Matrix4 ViewMatrix(Vector3 x, Vector3 y, Vector3 z, Vector3 position)
    {
        // The axes go into the columns, and the last row holds the position projected onto each
        // axis and negated, so the position maps to the origin.
        return new Matrix4
        (
            x.X, y.X, z.X, 0.0f,
            x.Y, y.Y, z.Y, 0.0f,
            x.Z, y.Z, z.Z, 0.0f,
            -Vector3.Dot(x, position), -Vector3.Dot(y, position), -Vector3.Dot(z, position), 1.0f
        );
    }

    // Returns the inverse of a 4x4 view matrix
    public static Matrix4 ViewMatrixInverse(Matrix4 V)
    {
        Matrix4 I = new Matrix4();

        // This assumes the upper 3x3 is orthonormal, as ViewMatrix builds it, so its transpose is
        // its inverse. The new translation is the old translation rotated back and negated.
        I.M11 = V.M11;
        I.M12 = V.M21;
        I.M13 = V.M31;
        I.M14 = 0;

        I.M21 = V.M12;
        I.M22 = V.M22;
        I.M23 = V.M32;
        I.M24 = 0;

        I.M31 = V.M13;
        I.M32 = V.M23;
        I.M33 = V.M33;
        I.M34 = 0;

        I.M41 = -(I.M11 * V.M41 + I.M21 * V.M42 + I.M31 * V.M43);
        I.M42 = -(I.M12 * V.M41 + I.M22 * V.M42 + I.M32 * V.M43);
        I.M43 = -(I.M13 * V.M41 + I.M23 * V.M42 + I.M33 * V.M43);
        I.M44 = 1;

        return I;
    }

    // Returns a orthogonal projection matrix
    public static Matrix4 OrthogonalProjectionMatrix(float left, float right, float bottom, float top, float n, float f)
    {
        return new Matrix4
        (
            2.0f / (right - left), 0, 0, 0,
            0, 2.0f / (top - bottom), 0, 0,
            0, 0, -2.0f / (f - n), 0,
            -(right + left) / (right - left), -(top + bottom) / (top - bottom), -(f + n) / (f - n), 1
        );
    }

    // Returns a perspective projection matrix
    public static Matrix4 PerspectiveProjectionMatrix(float fovy, float x, float y, float n, float f)
    {
        // fovy is in degrees, and dividing by 360 gives half the angle in radians. For example,
        // fovy = 90 gives tan(π/4) = 1, so a = 1. A y of zero or less is treated as 1, which
        // avoids dividing by zero for the aspect ratio.
        float a = (float)(1.0 / Math.Tan(fovy * Math.PI / 360));
        float r = x / (y > 0 ? y : 1);

        return new Matrix4
        (
            a / r, 0, 0, 0,
            0, a, 0, 0,
            0, 0, (n + f) / (n - f), -1,
            0, 0, 2 * n * f / (n - f), 0
        );
    }

    /// <summary>
    /// This inverts only the layout built by PerspectiveProjectionMatrix: a diagonal in M11 and
    /// M22, plus the 2x2 depth block in M33, M34, M43 and M44 = 0. Any other nonzero entries in PP
    /// are ignored, so the result is not a general inverse.
    /// </summary>
    public static Matrix4 PerspectiveProjectionMatrixInverse(Matrix4 PP)
    {
        return new Matrix4
        (
            1f / PP.M11, 0, 0, 0,
            0, 1f / PP.M22, 0, 0,
            0, 0, 0, 1f / PP.M43,
            0, 0, 1f / PP.M34, -PP.M33 / (PP.M34 * PP.M43)
        );
    }

    // Returns a 4x4 rotation matrix
    public static Matrix4 RotationMatrix(float angle, Vector3 u)
    {
        // The angle arrives in degrees, unlike RotateAboutAxis, which takes radians.
        angle = (float)(angle / 180.0 * Math.PI);

        // Here s holds 1 - cos and c holds sin. The matrix below is laid out for row vectors as
        // used by Multiply.
        float s = 1 - (float)Math.Cos(angle);
        float c = (float)Math.Sin(angle);

        // A zero axis normalizes to NaN, and every entry that uses it becomes NaN.
        Vector3 u_normalized = Vector3.Normalize(u);

        return new Matrix4
        (
            1 + s * (u_normalized.X * u_normalized.X - 1), s * u_normalized.X * u_normalized.Y + u_normalized.Z * c, s * u_normalized.X * u_normalized.Z - u_normalized.Y * c, 0,
            s * u_normalized.X * u_normalized.Y - u_normalized.Z * c, 1 + s * (u_normalized.Y * u_normalized.Y - 1), s * u_normalized.Y * u_normalized.Z + u_normalized.X * c, 0,
            s * u_normalized.X * u_normalized.Z + u_normalized.Y * c, s * u_normalized.Y * u_normalized.Z - u_normalized.X * c, 1 + s * (u_normalized.Z * u_normalized.Z - 1), 0,
            0, 0, 0, 1
        );
    }

    // Returns a 4x4 scale matrix
    public static Matrix4 ScaleMatrix(float x, float y, float z)
    {
        return new Matrix4
        (
             x, 0, 0, 0,
             0, y, 0, 0,
             0, 0, z, 0,
             0, 0, 0, 1
        );
    }

    // Returns a 4x4 translation matrix
    public static Matrix4 TranslationMatrix(float x, float y, float z)
    {
        return new Matrix4
        (
             1, 0, 0, 0,
             0, 1, 0, 0,
             0, 0, 1, 0,
             x, y, z, 1
        );
    }

    /// <summary>
    /// Convert mouse coordinates from window coordinates to world absolute coordinates.
    /// </summary>
    /// <param name="mouse">Mouse coordinates to convert, in glViewport space (origin = (Width,Height) of viewport).</param>
    /// <param name="projection">The OpenGL projection Matrix.</param>
    /// <param name="view">The OpenGL view matrix.</param>
    /// <param name="viewport">The OpenGL glViewport. Only Width and Height are used.</param>
    public static Vector3 UnProject(Vector3 mouse, Matrix4 projection, Matrix4 view, System.Drawing.Size viewport)
    {
        Vector4 vec;

        // Maps the pixel position to normalized device coordinates in -1..1. With Width = 800, x =
        // 400 gives 0 and x = 0 gives -1. Y is negated so that a larger mouse.Y lands lower in
        // device space.
        vec.X = 2.0f * mouse.X / (float)viewport.Width - 1;
        vec.Y = -(2.0f * mouse.Y / (float)viewport.Height - 1);
        // mouse.Z is used as the device-space depth as it is, with no rescaling.
        vec.Z = mouse.Z;
        vec.W = 1.0f;

        Matrix4 viewInv = Matrix4.Invert(view);
        Matrix4 projInv = Matrix4.Invert(projection);

        // Matrices are applied as row vectors, so the inverse projection must come before the
        // inverse view. Swapping the two calls would undo the transforms in the wrong order.
        Vector4.TransformRow(ref vec, ref projInv, out vec);
        Vector4.TransformRow(ref vec, ref viewInv, out vec);

        // Divides by W only when it is clearly nonzero. Otherwise the homogeneous X, Y and Z are
        // returned undivided, which avoids producing infinities.
        if (vec.W > 0.000001f || vec.W < -0.000001f)
        {
            vec.X /= vec.W;
            vec.Y /= vec.W;
            vec.Z /= vec.W;
        }

        return vec.Xyz;
    }

    /// <summary>
    /// Generates a vector that is perpendicular to the supplied vector,
    /// using the cardinal axis along which the supplied vector is smallest.
    /// </summary>
    /// <param name="v">The vector which is normal to the generated one.</param>
    /// <returns>A vector that is perpendicular to the supplied vector.</returns>
    public static Vector3 Perpendicular(Vector3 v)
    {
        // Crossing with the axis on which v is smallest keeps the result far from zero length for
        // any nonzero v. A zero v returns zero.
        float min = System.Math.Abs(v.X);
        Vector3 cardinalAxis = new Vector3(1, 0, 0);

        if (System.Math.Abs(v.Y) < min)
        {
            min = System.Math.Abs(v.Y);
            cardinalAxis = new Vector3(0, 1, 0);
        }

        if (System.Math.Abs(v.Z) < min)
        {
            cardinalAxis = new Vector3(0, 0, 1);
        }

        return Vector3.Cross(v, cardinalAxis);
    }

    /// <summary>
    /// Rotates v about axis by angle radians.
    /// </summary>
    /// <param name="v">The input vector.</param>
    /// <param name="angle">The angle of rotation, in radians.</param>
    /// <param name="axis">The axis around which to rotate.</param>
    /// <returns>The rotated input.</returns>
    public static Vector3 RotateAboutAxis(Vector3 v, float angle, Vector3 axis)
    {
        // Renormalizes only when the length is off, so an axis that is already a unit vector is
        // used unchanged.
        Vector3 n = new Vector3(axis);

        if (System.Math.Abs(n.Length - 1) >= 1e-9)
        {
            n.Normalize();
        }

        float cos = (float)System.Math.Cos(angle);
        float sin = (float)System.Math.Sin(angle);

        Vector3 crossNV = Vector3.Cross(n, v);

        // This is Rodrigues' rotation: v·cos + (n×v)·sin + n(n·v)(1 - cos).
        Vector3 result = v * cos;
        result += crossNV * sin;
        result += n * (Vector3.Dot(n, v) * (1.0f - cos));
        return result;
    }
}

/// <summary>
/// Represents an ray in 3d space.
/// It can be used to hit test or collision test objects in the scene.
/// </summary>
public class Ray3D
{
    Vector3 m_start;
    Vector3 m_end;


    /// <summary>
    /// Gets the start of the ray in world coordinates.
    /// </summary>
    public Vector3 Start
    {
        get { return m_start; }
    }

    /// <summary>
    /// Gets the end of the ray in world coordinates.
    /// </summary>
    public Vector3 End
    {
        get { return m_end; }
    }

    /// <summary>
    /// Gets the direction of the ray in world coordinates.
    /// </summary>
    public Vector3 Direction
    {
        get { return m_end - m_start; }
    }

    /// <summary>
    /// Constructs a new Ray3D instance
    /// </summary>
    /// <param name="start">The start of the ray in world coordinates.</param>
    /// <param name="end">The end of the ray in world coordinates.</param>
    public Ray3D(Vector3 start, Vector3 end)
    {
        m_start = start;
        m_end = end;
    }

    /// <summary>
    /// Constructs a new Ray3D instance
    /// </summary>
    /// <param name="mouse">The mouse input.
    /// The ray's start and end position will be calculated from the current mouse position and the viewport/mvp transform.</param>
    public Ray3D(System.Drawing.Point mouse) : this(mouse.X, mouse.Y)
    { }

    /// <summary>
    /// Constructs a new Ray3D instance
    /// </summary>
    /// <param name="x">The x mouse input.
    /// The ray's start and end position will be calculated from the current mouse position and the viewport/mvp transform.</param>
    /// <param name="y">The y mouse input.
    /// The ray's start and end position will be calculated from the current mouse position and the viewport/mvp transform.</param>
    public Ray3D(int x, int y)
    {
        // set up variables for unprojection of mouse onto z=0 plane
        int[] viewport = new int[4];

        // get matrices and viewport:
        Matrix4 projection, view;
        // Reads the fixed-function matrix and viewport state, so a GL context must be current on
        // this thread. The result follows whatever matrices are bound at that moment.
        GL.GetFloat(GetPName.ModelviewMatrix, out view);
        GL.GetFloat(GetPName.ProjectionMatrix, out projection);
        GL.GetInteger(GetPName.Viewport, viewport);

        System.Drawing.Size sizeViewport = new System.Drawing.Size(viewport[2], viewport[3]);

        // we need 2 unprojections to project onto the z=0 plane:
        m_start = Math3D.UnProject(new Vector3(x, y, 0), projection, view, sizeViewport);
        // Two depths under the same pixel give two points on one pick line. Start and End define
        // it, and Direction is their difference, not a unit vector.
        m_end = Math3D.UnProject(new Vector3(x, y, 1), projection, view, sizeViewport);
    }

    /// <summary>
    /// Calculates the distance from a point.
    /// </summary>
    /// <param name="point">The point.</param>
    /// <returns>The distance to the point.</returns>
    public float Distance(Vector3 point)
    {
        // |(p - a) × (p - b)| / |b - a| is the distance from p to the infinite line through Start
        // and End, not to the segment. For example, a = (0,0,0), b = (2,0,0) and p = (1,3,0) give
        // 6 / 2 = 3. If Start equals End, the length is zero and the division has no finite
        // result.
        return Vector3.Cross(Vector3.Subtract(point, m_start), Vector3.Subtract(point, m_end)).Length / Vector3.Subtract(m_end, m_start).Length;
    }

    /// <summary>
    /// Performs intersection test between the current ray and a sphere.
    /// </summary>
    /// <param name="center">The center of the sphere.</param>
    /// <param name="radius">The radius of the sphere.</param>
    /// <returns>True if the ray intersects the specified sphere, false otherwise.</returns>
    public bool IntersectSphere(Vector3 center, float radius)
    {
        // The test uses the infinite line, so a sphere behind Start also counts as hit. A point
        // exactly at distance radius does not count.
        return Distance(center) < radius;
    }

    /// <summary>
    /// Performs intersection test between the current ray and an AABB.
    /// </summary>
    /// <param name="boxMin">The lower left corner of the AABB.</param>
    /// <param name="boxMax">The upper right corner of the AABB.</param>
    /// <returns>True if the ray intersects the specified AABB, false otherwise.</returns>
    public bool IntersectBox(Vector3 boxMin, Vector3 boxMax)
    {
        // This is a per-axis slab test. Each component gives the ray parameters where the line
        // crosses the two box planes. A zero direction component divides to an infinity under
        // float rules.
        Vector3 ray = m_end - m_start;
        Vector3 v3Max = Vector3.Divide(boxMin - m_start, ray);
        Vector3 v3Min = Vector3.Divide(boxMax - m_start, ray);

        Vector3 v3Far = Vector3.ComponentMin(v3Max, v3Min);
        Vector3 v3Near = Vector3.ComponentMax(v3Max, v3Min);

        float fMin = v3Far.X;
        float fMax = v3Near.X;

        // The running interval [fMin, fMax] is intersected with each further axis. As soon as two
        // axes' intervals do not overlap, the line misses the box.
        if (fMin > v3Near.Y || fMax < v3Far.Y)
            return false;
        if (fMin < v3Far.Y)
            fMin = v3Far.Y;
        if (fMax > v3Near.Y)
            fMax = v3Near.Y;

        if (fMin > v3Near.Z || fMax < v3Far.Z)
            return false;
        if (fMin < v3Far.Z)
            fMin = v3Far.Z;
        if (fMax > v3Near.Z)
            fMax = v3Near.Z;

        return true;
    }


    /// <summary>
    /// Performs intersection test between the current ray and a triangle.
    /// </summary>
    /// <param name="v1">The first vertex in the triangle.</param>
    /// <param name="v2">The second vertex in the triangle.</param>
    /// <param name="v3">The third vertex in the triangle.</param>
    /// <param name="distance">The maximum distance from the start of the ray at which an intersection is accepted.</param>
    /// <returns>True if the ray intersects the specified triangle, false otherwise.</returns>
    public bool IntersectTriangle(Vector3 v1, Vector3 v2, Vector3 v3, float distance = Single.PositiveInfinity)
    {
        // http://geomalgorithms.com/a13-_intersect-4.html
        Vector3 dir = Direction;
        Vector3 u = v2 - v1;
        Vector3 v = v3 - v1;

        // Scalar triple products give the determinant and the barycentric coordinates without
        // computing the plane point first.
        Vector3 n = Vector3.Cross(dir, v);

        float det = Vector3.Dot(u, n);

        Vector3 w0 = m_start - v1;

        Vector3 w = Vector3.Cross(w0, u);

        float[] baryCoords = new float[3];
        baryCoords[1] = Vector3.Dot(w0, n) / det;
        baryCoords[2] = Vector3.Dot(dir, w) / det;
        baryCoords[0] = 1.0f - (baryCoords[1] + baryCoords[2]);

        // dist is measured in multiples of Direction, not in world units, so the distance argument
        // must use the same scale.
        float dist = Vector3.Dot(v, w) / det;

        const float threshNormal = 0.0000001f;
        const float threshAngular = 0.0000000001f;
        // det at or below the threshold rejects triangles seen from their back side as well as
        // near-parallel ones, so the winding of v1, v2, v3 matters. The -0.01 and -threshAngular
        // tolerances let hits just behind Start or just outside an edge still pass.
        if (det <= threshNormal || dist <= -0.01f || baryCoords[0] < -threshAngular || baryCoords[1] < -threshAngular || baryCoords[2] < -threshAngular)
        {
            dist = Single.PositiveInfinity;
            return false;
        }

        return dist < distance;
    }


    /// <summary>
    /// Performs intersection test between the current ray and a triangle.
    /// </summary>
    /// <param name="v1">The first vertex in the triangle.</param>
    /// <param name="v2">The second vertex in the triangle.</param>
    /// <param name="v3">The third vertex in the triangle.</param>
    /// <param name="distance">Not used.</param>
    /// <returns>True if the ray intersects the specified triangle, false otherwise.</returns>
    public bool IntersectTriangle_new(Vector3 v1, Vector3 v2, Vector3 v3, float distance = Single.PositiveInfinity)
    {
        Vector3 dir = Direction;
        Vector3 u = v2 - v1;
        Vector3 v = v3 - v1;

        Vector3 n = Vector3.Cross(u, v);

        float nLen = n.Length;
        float epsilon = 0.0000000001f;

        float a = Vector3.Dot(n, dir);
        if (Math.Abs(a) < epsilon)
        {
            return false;
        }

        float d = Vector3.Dot(n, v1);
        // r scales dir, which is not normalized, so r is in multiples of Direction.
        float r = (d - Vector3.Dot(n, m_start)) / a;

        if (r < 0)
        {
            return false;
        }
        Vector3 cp;
        Vector3 P = m_start + r * dir;

        Vector3 edge0 = v2 - v1;
        Vector3 vp0 = P - v1;
        cp = Vector3.Cross(edge0, vp0);
        // The hit point must lie on the inner side of all three edges, judged against the face
        // normal n. A point exactly on an edge gives 0 and passes.
        if (Vector3.Dot(n, cp) < 0)
        {
            return false;
        }
        Vector3 edge1 = v3 - v2;
        Vector3 vp1 = P - v2;
        cp = Vector3.Cross(edge1, vp1);
        if (Vector3.Dot(n, cp) < 0)
        {
            return false;
        }

        Vector3 edge2 = v1 - v3;
        Vector3 vp2 = P - v3;
        cp = Vector3.Cross(edge2, vp2);
        if (Vector3.Dot(n, cp) < 0)
        {
            return false;
        }

        return true;
    }


    /// <summary>
    /// Performs intersection test between the current ray and a plane.
    /// </summary>
    /// <param name="pt0">A point on the plane to use as a point of rotation, if there is an intersection.</param>
    /// <param name="norm">Normal of the plane.</param>
    /// <returns>
    /// Vector3.Zero if there is no intersection.
    /// A Vector3 representing the point of intersection with the plane if there is an intersection.
    /// </returns>
    public Vector3 IntersectPlane(Vector3 pt0, Vector3 norm)
    {
        Vector3 dir = Direction;

        float denom = Vector3.Dot(norm, dir);

        // A denominator near zero means the line runs parallel to the plane. Vector3.Zero is then
        // returned, and callers cannot tell that apart from a real hit at the origin.
        if (Math.Abs(denom) > 0.000001)
        {
            Vector3 w0 = m_start - pt0;

            // The parameter may be negative, so points behind Start are returned too.
            float distance = -Vector3.Dot(norm, w0) / denom;
            Vector3 intPt = m_start + dir * distance;

            return intPt;
        }

        return Vector3.Zero;
    }


    /// <summary>
    /// Performs intersection test between the current ray and a disk.
    /// </summary>
    /// <param name="pt0">The center of the disk.</param>
    /// <param name="norm">Normal of the plane.</param>
    /// <param name="radius">Radius of the disk.</param>
    /// <returns>
    /// True if there is an intersection.
    /// False if there is no intersection.
    /// </returns>
    public bool IntersectDisk(Vector3 pt0, Vector3 norm, float radius)
    {
        // Because dir is normalized, distance below is in world units.
        Vector3 dir = Direction.Normalized();

        float denom = Vector3.Dot(norm, dir);

        // Only a strictly positive denominator is accepted, meaning the ray direction must point
        // the same way as norm. Disks approached from the other side, or edge-on, return false.
        if (denom > 0.000001)
        {
            Vector3 w0 = pt0 - m_start;

            float distance = Vector3.Dot(w0, norm) / denom;
            if (distance >= 0)
            {
                Vector3 intPt = m_start + dir * distance;
                Vector3 v = intPt - pt0;
                float vSqu = Vector3.Dot(v, v);
                return Math.Sqrt(vSqu) <= radius;
            }
        }
        return false;
    }
}

public class VBOError
{
    // Constants for errors messages
    public const string ArrayLoading = " array is not loaded correctly";
    public const string ColorLoading = "Color array is not loaded correctly";
    public const string NormalLoading = "Normal array is not loaded correctly";
    public const string TexCoordLoading = "TexCoord array is not loaded correctly";
    public const string VertexLoading = "Vertex array is not loaded correctly";
    public const string ElementLoading = "Element array is not loaded correctly";
}
