// Stand-in for OpenTK 4's OpenTK.Mathematics (not served for net48): only the members the project
// calls, written from its callers. Double-precision 4D vector; matrices act on row vectors (v * M).
using System;

namespace OpenTK.Mathematics
{
    [Serializable]
    public struct Vector4d : IEquatable<Vector4d>
    {
        public double X;
        public double Y;
        public double Z;
        public double W;

        public static readonly Vector4d One = new Vector4d(1, 1, 1, 1);

        public Vector4d(double x, double y, double z, double w)
        {
            X = x;
            Y = y;
            Z = z;
            W = w;
        }

        public Vector4d(Vector3d v, double w) : this(v.X, v.Y, v.Z, w) { }

        public Vector3d Xyz
        {
            get => new Vector3d(X, Y, Z);
            set { X = value.X; Y = value.Y; Z = value.Z; }
        }

        /// <summary>The row vector v times m.</summary>
        public static Vector4d TransformRow(Vector4d v, Matrix4d m)
            => new Vector4d(
                v.X * m.M11 + v.Y * m.M21 + v.Z * m.M31 + v.W * m.M41,
                v.X * m.M12 + v.Y * m.M22 + v.Z * m.M32 + v.W * m.M42,
                v.X * m.M13 + v.Y * m.M23 + v.Z * m.M33 + v.W * m.M43,
                v.X * m.M14 + v.Y * m.M24 + v.Z * m.M34 + v.W * m.M44);

        public static bool operator ==(Vector4d a, Vector4d b) => a.Equals(b);
        public static bool operator !=(Vector4d a, Vector4d b) => !a.Equals(b);

        public bool Equals(Vector4d other) => X == other.X && Y == other.Y && Z == other.Z && W == other.W;
        public override bool Equals(object obj) => obj is Vector4d v && Equals(v);
        public override int GetHashCode() => (X, Y, Z, W).GetHashCode();
        public override string ToString() => $"({X}, {Y}, {Z}, {W})";
    }
}
