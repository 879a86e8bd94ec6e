// Stand-in for OpenTK 4's OpenTK.Mathematics (not served for net48): only the members the project
// calls, written from its callers. Single-precision 4D vector; matrices act on row vectors (v * M).
using System;

namespace OpenTK.Mathematics
{
    [Serializable]
    public struct Vector4 : IEquatable<Vector4>
    {
        public float X;
        public float Y;
        public float Z;
        public float W;

        public static readonly int SizeInBytes = 4 * sizeof(float);

        public Vector4(float x, float y, float z, float w)
        {
            X = x;
            Y = y;
            Z = z;
            W = w;
        }

        public Vector4(Vector3 v, float w) : this(v.X, v.Y, v.Z, w) { }

        public Vector3 Xyz
        {
            get => new Vector3(X, Y, Z);
            set { X = value.X; Y = value.Y; Z = value.Z; }
        }

        public float this[int index]
        {
            get
            {
                switch (index)
                {
                    case 0: return X;
                    case 1: return Y;
                    case 2: return Z;
                    case 3: return W;
                    default: throw new IndexOutOfRangeException("Vector4 has components 0 to 3, not " + index);
                }
            }
            set
            {
                switch (index)
                {
                    case 0: X = value; break;
                    case 1: Y = value; break;
                    case 2: Z = value; break;
                    case 3: W = value; break;
                    default: throw new IndexOutOfRangeException("Vector4 has components 0 to 3, not " + index);
                }
            }
        }

        /// <summary>The row vector v times m.</summary>
        public static Vector4 TransformRow(Vector4 v, Matrix4 m)
            => new Vector4(
                v.X * m.M11 + v.Y * m.M21 + v.Z * m.M31 + v.W * m.M41,
                v.X * m.M12 + v.Y * m.M22 + v.Z * m.M32 + v.W * m.M42,
                v.X * m.M13 + v.Y * m.M23 + v.Z * m.M33 + v.W * m.M43,
                v.X * m.M14 + v.Y * m.M24 + v.Z * m.M34 + v.W * m.M44);

        public static void TransformRow(ref Vector4 v, ref Matrix4 m, out Vector4 result) => result = TransformRow(v, m);

        public static bool operator ==(Vector4 a, Vector4 b) => a.Equals(b);
        public static bool operator !=(Vector4 a, Vector4 b) => !a.Equals(b);

        public bool Equals(Vector4 other) => X == other.X && Y == other.Y && Z == other.Z && W == other.W;
        public override bool Equals(object obj) => obj is Vector4 v && Equals(v);
        public override int GetHashCode() => (X, Y, Z, W).GetHashCode();
        /// <summary>
        /// Always joins the components with a comma, whereas OpenTK's own ToString uses the current
        /// culture's list separator.
        /// </summary>
        public override string ToString() => $"({X}, {Y}, {Z}, {W})";
    }
}
