// Stand-in for OpenTK 4's OpenTK.Mathematics (not served for net48): only the members the project
// calls, written from its callers. RGBA colour with components from 0 to 1.
using System;

namespace OpenTK.Mathematics
{
    [Serializable]
    public struct Color4
    {
        public float R;
        public float G;
        public float B;
        public float A;

        public Color4(float r, float g, float b, float a)
        {
            R = r;
            G = g;
            B = b;
            A = a;
        }

        public Color4(byte r, byte g, byte b, byte a) : this(r / 255f, g / 255f, b / 255f, a / 255f) { }

        /// <summary>The web colour MidnightBlue, #191970.</summary>
        public static Color4 MidnightBlue => new Color4((byte)25, (byte)25, (byte)112, (byte)255);

        public override string ToString() => $"{{(R, G, B, A) = ({R}, {G}, {B}, {A})}}";
    }
}
