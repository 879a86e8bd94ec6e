// Stand-in for OpenTK 4's OpenTK.Mathematics (not served for net48): the 4x4 arithmetic shared by
// Matrix4 and Matrix4d, on 16 row-major values (row r, column c at index 4 * r + c).
using System;

namespace OpenTK.Mathematics
{
    internal static class MatrixMath
    {
        public static double[] Multiply(double[] a, double[] b)
        {
            var r = new double[16];
            for (int i = 0; i < 4; i++)
                for (int j = 0; j < 4; j++)
                {
                    double sum = 0;
                    for (int k = 0; k < 4; k++) sum += a[4 * i + k] * b[4 * k + j];
                    r[4 * i + j] = sum;
                }
            return r;
        }

        /// <summary>Gauss-Jordan elimination with partial pivoting.</summary>
        public static double[] Invert(double[] m)
        {
            var a = (double[])m.Clone();
            var inv = new double[16];
            for (int i = 0; i < 4; i++) inv[5 * i] = 1;
            for (int col = 0; col < 4; col++)
            {
                int pivot = col;
                for (int row = col + 1; row < 4; row++)
                    if (Math.Abs(a[4 * row + col]) > Math.Abs(a[4 * pivot + col])) pivot = row;
                if (a[4 * pivot + col] == 0) throw new InvalidOperationException("Matrix is singular and cannot be inverted.");
                if (pivot != col)
                    for (int k = 0; k < 4; k++)
                    {
                        (a[4 * col + k], a[4 * pivot + k]) = (a[4 * pivot + k], a[4 * col + k]);
                        (inv[4 * col + k], inv[4 * pivot + k]) = (inv[4 * pivot + k], inv[4 * col + k]);
                    }
                double d = a[4 * col + col];
                for (int k = 0; k < 4; k++)
                {
                    a[4 * col + k] /= d;
                    inv[4 * col + k] /= d;
                }
                for (int row = 0; row < 4; row++)
                {
                    if (row == col) continue;
                    double f = a[4 * row + col];
                    if (f == 0) continue;
                    for (int k = 0; k < 4; k++)
                    {
                        a[4 * row + k] -= f * a[4 * col + k];
                        inv[4 * row + k] -= f * inv[4 * col + k];
                    }
                }
            }
            return inv;
        }

        // The builders below give matrices for row vectors (p' = p * M): translation in the last row.

        public static double[] Perspective(double fovy, double aspect, double near, double far)
        {
            double f = 1.0 / Math.Tan(fovy / 2);
            return new double[]
            {
                f / aspect, 0, 0, 0,
                0, f, 0, 0,
                0, 0, -(far + near) / (far - near), -1,
                0, 0, -2 * far * near / (far - near), 0,
            };
        }

        public static double[] OrthographicOffCenter(double left, double right, double bottom, double top, double near, double far)
            => new double[]
            {
                2 / (right - left), 0, 0, 0,
                0, 2 / (top - bottom), 0, 0,
                0, 0, -2 / (far - near), 0,
                -(right + left) / (right - left), -(top + bottom) / (top - bottom), -(far + near) / (far - near), 1,
            };

        /// <summary>View matrix of an eye at <paramref name="eye"/> looking at <paramref name="target"/>;
        /// its columns are the camera's right, up and back axes.</summary>
        public static double[] LookAt(Vector3d eye, Vector3d target, Vector3d up)
        {
            Vector3d z = Vector3d.Normalize(eye - target);
            Vector3d x = Vector3d.Normalize(Vector3d.Cross(up, z));
            Vector3d y = Vector3d.Cross(z, x);
            return new double[]
            {
                x.X, y.X, z.X, 0,
                x.Y, y.Y, z.Y, 0,
                x.Z, y.Z, z.Z, 0,
                -Vector3d.Dot(x, eye), -Vector3d.Dot(y, eye), -Vector3d.Dot(z, eye), 1,
            };
        }

        public static double[] RotationX(double angle)
        {
            double c = Math.Cos(angle), s = Math.Sin(angle);
            return new double[] { 1, 0, 0, 0, 0, c, s, 0, 0, -s, c, 0, 0, 0, 0, 1 };
        }

        public static double[] RotationY(double angle)
        {
            double c = Math.Cos(angle), s = Math.Sin(angle);
            return new double[] { c, 0, -s, 0, 0, 1, 0, 0, s, 0, c, 0, 0, 0, 0, 1 };
        }

        public static double[] RotationZ(double angle)
        {
            double c = Math.Cos(angle), s = Math.Sin(angle);
            return new double[] { c, s, 0, 0, -s, c, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1 };
        }

        /// <summary>
        /// Components are always joined with a fixed comma and space. OpenTK separates them with
        /// the current culture's list separator, so matrix text from this stub can differ under
        /// cultures whose separator is not a comma.
        /// </summary>
        public static string Format(double[] m)
            => $"({m[0]}, {m[1]}, {m[2]}, {m[3]})\n({m[4]}, {m[5]}, {m[6]}, {m[7]})\n({m[8]}, {m[9]}, {m[10]}, {m[11]})\n({m[12]}, {m[13]}, {m[14]}, {m[15]})";
    }
}
