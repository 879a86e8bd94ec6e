// Stand-in for OpenTK 4's OpenTK.Mathematics (not served for net48): only the members the project
// calls, written from its callers. Double-precision 2D vector.
using System;

namespace OpenTK.Mathematics
{
    [Serializable]
    public struct Vector2d : IEquatable<Vector2d>
    {
        public double X;
        public double Y;

        public static readonly Vector2d Zero = new Vector2d(0, 0);

        public Vector2d(double x, double y)
        {
            X = x;
            Y = y;
        }

        public double LengthSquared => X * X + Y * Y;
        public double Length => Math.Sqrt(LengthSquared);

        public static double Dot(Vector2d a, Vector2d b) => a.X * b.X + a.Y * b.Y;

        public static Vector2d operator +(Vector2d a, Vector2d b) => new Vector2d(a.X + b.X, a.Y + b.Y);
        public static Vector2d operator -(Vector2d a, Vector2d b) => new Vector2d(a.X - b.X, a.Y - b.Y);
        public static Vector2d operator -(Vector2d a) => new Vector2d(-a.X, -a.Y);
        public static Vector2d operator *(Vector2d a, double s) => new Vector2d(a.X * s, a.Y * s);
        public static Vector2d operator *(double s, Vector2d a) => new Vector2d(a.X * s, a.Y * s);
        public static Vector2d operator /(Vector2d a, double s) => new Vector2d(a.X / s, a.Y / s);
        public static bool operator ==(Vector2d a, Vector2d b) => a.Equals(b);
        public static bool operator !=(Vector2d a, Vector2d b) => !a.Equals(b);

        public bool Equals(Vector2d other) => X == other.X && Y == other.Y;
        public override bool Equals(object obj) => obj is Vector2d v && Equals(v);
        public override int GetHashCode() => (X, Y).GetHashCode();
        /// <summary>
        /// The separator is a fixed comma, whereas OpenTK uses the current culture's list
        /// separator, so the text can differ under other cultures.
        /// </summary>
        public override string ToString() => $"({X}, {Y})";
    }
}
