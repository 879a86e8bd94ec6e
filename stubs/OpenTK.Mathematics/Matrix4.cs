// Stand-in for OpenTK 4's OpenTK.Mathematics (not served for net48): only the members the project
// calls, written from its callers. Single-precision 4x4 matrix.
// Row-vector convention: a point p maps to p * M, so a translation sits in M41..M43 and
// A * B applies A first.
using System;

namespace OpenTK.Mathematics
{
    [Serializable]
    public struct Matrix4 : IEquatable<Matrix4>
    {
        public float M11;
        public float M12;
        public float M13;
        public float M14;
        public float M21;
        public float M22;
        public float M23;
        public float M24;
        public float M31;
        public float M32;
        public float M33;
        public float M34;
        public float M41;
        public float M42;
        public float M43;
        public float M44;

        public static readonly Matrix4 Identity = new Matrix4(1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1);

        public Matrix4(float m11, float m12, float m13, float m14, float m21, float m22, float m23, float m24, float m31, float m32, float m33, float m34, float m41, float m42, float m43, float m44)
        {
            M11 = m11;
            M12 = m12;
            M13 = m13;
            M14 = m14;
            M21 = m21;
            M22 = m22;
            M23 = m23;
            M24 = m24;
            M31 = m31;
            M32 = m32;
            M33 = m33;
            M34 = m34;
            M41 = m41;
            M42 = m42;
            M43 = m43;
            M44 = m44;
        }

        /// <summary>Element at row <paramref name="row"/>, column <paramref name="column"/> (both 0 to 3).</summary>
        public float this[int row, int column]
        {
            get
            {
                switch (Index(row, column))
                {
                    case 0: return M11;
                    case 1: return M12;
                    case 2: return M13;
                    case 3: return M14;
                    case 4: return M21;
                    case 5: return M22;
                    case 6: return M23;
                    case 7: return M24;
                    case 8: return M31;
                    case 9: return M32;
                    case 10: return M33;
                    case 11: return M34;
                    case 12: return M41;
                    case 13: return M42;
                    case 14: return M43;
                    case 15: return M44;
                    default: throw new IndexOutOfRangeException();
                }
            }
            set
            {
                switch (Index(row, column))
                {
                    case 0: M11 = value; break;
                    case 1: M12 = value; break;
                    case 2: M13 = value; break;
                    case 3: M14 = value; break;
                    case 4: M21 = value; break;
                    case 5: M22 = value; break;
                    case 6: M23 = value; break;
                    case 7: M24 = value; break;
                    case 8: M31 = value; break;
                    case 9: M32 = value; break;
                    case 10: M33 = value; break;
                    case 11: M34 = value; break;
                    case 12: M41 = value; break;
                    case 13: M42 = value; break;
                    case 14: M43 = value; break;
                    case 15: M44 = value; break;
                    default: throw new IndexOutOfRangeException();
                }
            }
        }

        private static int Index(int row, int column)
        {
            if (row < 0 || row > 3 || column < 0 || column > 3)
                throw new IndexOutOfRangeException($"You tried to access this matrix at: ({row}, {column})");
            return 4 * row + column;
        }

        /// <summary>
        /// The float fields are widened to double here, so every product, inverse and builder below
        /// runs in double and is rounded to float only once, by FromArray. OpenTK computes Matrix4
        /// in float, so results can differ from it in the last bits.
        /// </summary>
        internal double[] ToArray() => new double[] { M11, M12, M13, M14, M21, M22, M23, M24, M31, M32, M33, M34, M41, M42, M43, M44 };

        internal static Matrix4 FromArray(double[] a) => new Matrix4((float)a[0], (float)a[1], (float)a[2], (float)a[3], (float)a[4], (float)a[5], (float)a[6], (float)a[7], (float)a[8], (float)a[9], (float)a[10], (float)a[11], (float)a[12], (float)a[13], (float)a[14], (float)a[15]);

        public void Invert() => this = Invert(this);

        public static Matrix4 Invert(Matrix4 mat) => FromArray(MatrixMath.Invert(mat.ToArray()));

        public static Matrix4 Mult(Matrix4 left, Matrix4 right) => left * right;

        /// <summary>
        /// This stub checks none of its arguments and returns whatever the formula gives, including
        /// infinite or NaN entries for zero ranges. OpenTK instead throws
        /// ArgumentOutOfRangeException when fovy is not in (0, Pi], when aspect or either depth is
        /// not positive, or when depthNear is not less than depthFar.
        /// </summary>
        public static Matrix4 CreatePerspectiveFieldOfView(float fovy, float aspect, float depthNear, float depthFar)
            => FromArray(MatrixMath.Perspective(fovy, aspect, depthNear, depthFar));

        public static Matrix4 LookAt(Vector3 eye, Vector3 target, Vector3 up)
            => FromArray(MatrixMath.LookAt(new Vector3d(eye.X, eye.Y, eye.Z), new Vector3d(target.X, target.Y, target.Z), new Vector3d(up.X, up.Y, up.Z)));

        public static Matrix4 CreateOrthographicOffCenter(float left, float right, float bottom, float top, float depthNear, float depthFar)
            => FromArray(MatrixMath.OrthographicOffCenter(left, right, bottom, top, depthNear, depthFar));

        public static Matrix4 operator *(Matrix4 left, Matrix4 right)
            => FromArray(MatrixMath.Multiply(left.ToArray(), right.ToArray()));

        public static bool operator ==(Matrix4 left, Matrix4 right) => left.Equals(right);
        public static bool operator !=(Matrix4 left, Matrix4 right) => !left.Equals(right);

        public bool Equals(Matrix4 other) => M11 == other.M11 && M12 == other.M12 && M13 == other.M13 && M14 == other.M14 && M21 == other.M21 && M22 == other.M22 && M23 == other.M23 && M24 == other.M24 && M31 == other.M31 && M32 == other.M32 && M33 == other.M33 && M34 == other.M34 && M41 == other.M41 && M42 == other.M42 && M43 == other.M43 && M44 == other.M44;
        public override bool Equals(object obj) => obj is Matrix4 m && Equals(m);
        public override int GetHashCode() => ((M11, M12, M13, M14), (M21, M22, M23, M24), (M31, M32, M33, M34), (M41, M42, M43, M44)).GetHashCode();
        public override string ToString() => MatrixMath.Format(ToArray());
    }
}
