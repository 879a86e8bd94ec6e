// Stand-in for OpenTK 4's OpenTK.Graphics.OpenGL.GL: the overloads the project calls that take the
// OpenTK.Mathematics types (stubs/OpenTK.Mathematics). Matrices go to GL as their 16 values in
// M11, M12 … M44 order, the order OpenTK 4 hands them over in; each call is handed on to Debian's
// OpenTK 1.1 like the rest of GL.cs.
extern alias OpenTK1;

using OpenTK.Mathematics;
using GL1 = OpenTK1::OpenTK.Graphics.OpenGL.GL;
using T1 = OpenTK1::OpenTK.Graphics.OpenGL;

namespace OpenTK.Graphics.OpenGL
{
    public static partial class GL
    {
        public static void ClearColor(Color4 color) => GL1.ClearColor(color.R, color.G, color.B, color.A);

        public static void Color4(Vector4 color) => GL1.Color4(color.X, color.Y, color.Z, color.W);

        public static void Normal3(Vector3 normal) => GL1.Normal3(normal.X, normal.Y, normal.Z);

        public static void Vertex3(Vector3 vertex) => GL1.Vertex3(vertex.X, vertex.Y, vertex.Z);

        public static void LoadMatrix(ref Matrix4 mat) => GL1.LoadMatrix(Values(mat));

        public static void MultMatrix(ref Matrix4d mat) => GL1.MultMatrix(Values(mat));

        public static void UniformMatrix4(int location, bool transpose, ref Matrix4 matrix)
            => GL1.UniformMatrix4(location, 1, transpose, Values(matrix));

        public static void GetFloat(GetPName pname, out Matrix4 matrix)
        {
            var m = new float[16];
            GL1.GetFloat((T1.GetPName)pname, m);
            matrix = new Matrix4(m[0], m[1], m[2], m[3], m[4], m[5], m[6], m[7],
                m[8], m[9], m[10], m[11], m[12], m[13], m[14], m[15]);
        }

        /// <summary>Reads a matrix state (e.g. ModelviewMatrix) into <paramref name="matrix"/>.</summary>
        public static void GetDouble(GetPName pname, ref Matrix4d matrix)
        {
            var m = new double[16];
            GL1.GetDouble((T1.GetPName)pname, m);
            matrix = new Matrix4d(m[0], m[1], m[2], m[3], m[4], m[5], m[6], m[7],
                m[8], m[9], m[10], m[11], m[12], m[13], m[14], m[15]);
        }

        /// <summary>Reads a four-value state (e.g. Viewport) into <paramref name="vector"/>.</summary>
        public static void GetDouble(GetPName pname, ref Vector4d vector)
        {
            var v = new double[4];
            GL1.GetDouble((T1.GetPName)pname, v);
            vector = new Vector4d(v[0], v[1], v[2], v[3]);
        }

        private static float[] Values(in Matrix4 m) => new[]
        {
            m.M11, m.M12, m.M13, m.M14, m.M21, m.M22, m.M23, m.M24,
            m.M31, m.M32, m.M33, m.M34, m.M41, m.M42, m.M43, m.M44,
        };

        private static double[] Values(in Matrix4d m) => new[]
        {
            m.M11, m.M12, m.M13, m.M14, m.M21, m.M22, m.M23, m.M24,
            m.M31, m.M32, m.M33, m.M34, m.M41, m.M42, m.M43, m.M44,
        };
    }
}
