// Stand-in for OpenTK 4's OpenTK.Mathematics (not served for net48): only the members the project
// calls, written from its callers (the project builds these from a rotation matrix itself).
using System;

namespace OpenTK.Mathematics
{
    [Serializable]
    public struct Quaternion
    {
        public float X;
        public float Y;
        public float Z;
        public float W;

        public Quaternion(float x, float y, float z, float w)
        {
            X = x;
            Y = y;
            Z = z;
            W = w;
        }

        public override string ToString() => $"V: ({X}, {Y}, {Z}), W: {W}";
    }

    [Serializable]
    public struct Quaterniond
    {
        public double X;
        public double Y;
        public double Z;
        public double W;

        public Quaterniond(double x, double y, double z, double w)
        {
            X = x;
            Y = y;
            Z = z;
            W = w;
        }

        public override string ToString() => $"V: ({X}, {Y}, {Z}), W: {W}";
    }
}
