// Stand-in for OpenTK 4's OpenTK.Mathematics (not served for net48): only the members the project
// calls, written from its callers. Double-precision 4x4 matrix.
// Row-vector convention: a point p maps to p * M, so a translation sits in M41..M43 and
// A * B applies A first.
using System;

namespace OpenTK.Mathematics
{
    [Serializable]
    public struct Matrix4d : IEquatable<Matrix4d>
    {
        public double M11;
        public double M12;
        public double M13;
        public double M14;
        public double M21;
        public double M22;
        public double M23;
        public double M24;
        public double M31;
        public double M32;
        public double M33;
        public double M34;
        public double M41;
        public double M42;
        public double M43;
        public double M44;

        public static readonly Matrix4d Identity = new Matrix4d(1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1);

        public Matrix4d(double m11, double m12, double m13, double m14, double m21, double m22, double m23, double m24, double m31, double m32, double m33, double m34, double m41, double m42, double m43, double m44)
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
        public double this[int row, int column]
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

        internal double[] ToArray() => new double[] { M11, M12, M13, M14, M21, M22, M23, M24, M31, M32, M33, M34, M41, M42, M43, M44 };

        internal static Matrix4d FromArray(double[] a) => new Matrix4d(a[0], a[1], a[2], a[3], a[4], a[5], a[6], a[7], a[8], a[9], a[10], a[11], a[12], a[13], a[14], a[15]);

        public void Invert() => this = Invert(this);

        public static Matrix4d Invert(Matrix4d mat) => FromArray(MatrixMath.Invert(mat.ToArray()));

        public static Matrix4d Mult(Matrix4d left, Matrix4d right) => left * right;

        /// <summary>
        /// OpenTK throws ArgumentOutOfRangeException for a fovy outside (0, Pi], for a non-positive
        /// aspect or depth, or for a depthNear not below depthFar. This stub checks nothing and
        /// returns infinite or NaN entries for such input.
        /// </summary>
        public static Matrix4d CreatePerspectiveFieldOfView(double fovy, double aspect, double depthNear, double depthFar)
            => FromArray(MatrixMath.Perspective(fovy, aspect, depthNear, depthFar));

        public static Matrix4d LookAt(Vector3d eye, Vector3d target, Vector3d up)
            => FromArray(MatrixMath.LookAt(new Vector3d(eye.X, eye.Y, eye.Z), new Vector3d(target.X, target.Y, target.Z), new Vector3d(up.X, up.Y, up.Z)));

        public static Matrix4d Invert(ref Matrix4d mat) => Invert(mat);

        public static Matrix4d CreateTranslation(Vector3d vector) => CreateTranslation(vector.X, vector.Y, vector.Z);

        public static Matrix4d CreateTranslation(double x, double y, double z)
        {
            Matrix4d m = Identity;
            m.M41 = x;
            m.M42 = y;
            m.M43 = z;
            return m;
        }

        public static Matrix4d CreateScale(double x, double y, double z)
        {
            Matrix4d m = Identity;
            m.M11 = x;
            m.M22 = y;
            m.M33 = z;
            return m;
        }

        public static Matrix4d Scale(Vector3d scale) => CreateScale(scale.X, scale.Y, scale.Z);

        /// <summary>Rotation by <paramref name="angle"/> radians about the X axis (counter-clockwise looking down the axis).</summary>
        public static Matrix4d CreateRotationX(double angle) => FromArray(MatrixMath.RotationX(angle));

        /// <summary>Rotation by <paramref name="angle"/> radians about the Y axis.</summary>
        public static Matrix4d CreateRotationY(double angle) => FromArray(MatrixMath.RotationY(angle));

        /// <summary>Rotation by <paramref name="angle"/> radians about the Z axis.</summary>
        public static Matrix4d CreateRotationZ(double angle) => FromArray(MatrixMath.RotationZ(angle));

        public static Matrix4d operator *(Matrix4d left, Matrix4d right)
            => FromArray(MatrixMath.Multiply(left.ToArray(), right.ToArray()));

        public static bool operator ==(Matrix4d left, Matrix4d right) => left.Equals(right);
        public static bool operator !=(Matrix4d left, Matrix4d right) => !left.Equals(right);

        public bool Equals(Matrix4d other) => M11 == other.M11 && M12 == other.M12 && M13 == other.M13 && M14 == other.M14 && M21 == other.M21 && M22 == other.M22 && M23 == other.M23 && M24 == other.M24 && M31 == other.M31 && M32 == other.M32 && M33 == other.M33 && M34 == other.M34 && M41 == other.M41 && M42 == other.M42 && M43 == other.M43 && M44 == other.M44;
        public override bool Equals(object obj) => obj is Matrix4d m && Equals(m);
        public override int GetHashCode() => ((M11, M12, M13, M14), (M21, M22, M23, M24), (M31, M32, M33, M34), (M41, M42, M43, M44)).GetHashCode();
        public override string ToString() => MatrixMath.Format(ToArray());
    }
}
