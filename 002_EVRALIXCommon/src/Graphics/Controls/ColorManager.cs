/*
 * Converts System.Drawing colors to and from the HSL and CMYK holder classes, and changes one HSL
 * component of a color. Each Set or Modify method follows the same path: RGB2HSL splits the color
 * into H, S and L fractions, one component is replaced or multiplied, and HSL2RGB builds a new
 * color with Color.FromArgb(r, g, b), so the input alpha is dropped. The HSL and CMYK setters
 * clamp every component to 0..1, which also bounds the results of the Modify methods. The private
 * Round helper turns the scaled doubles back into channel values.
 */
using System.Drawing;

namespace EVRALIX.Common.Graphics.Controls
{
    /// <summary>
    /// ColorManager provides the tools for managing our colors, between different color spaces
    /// </summary>
    public class ColorManager
    {
        #region public methods
        /// <summary>
        /// L here is the largest channel divided by 255 (see RGB2HSL), so setting it rescales all
        /// three channels together. A value outside 0..1 is clamped by the HSL setter.
        /// </summary>
        public static Color SetBrightness(Color c, double brightness)
        {
            HSL hsl = RGB2HSL(c);
            hsl.L = brightness;
            return HSL2RGB(hsl);
        }

        /// <summary>
        /// The factor multiplies L, so L 0.8 with factor 1.5 gives 1.2, which is clamped to 1.0,
        /// and a factor of 0 gives black.
        /// </summary>
        public static Color ModifyBrightness(Color c, double brightness)
        {
            HSL hsl = RGB2HSL(c);
            hsl.L *= brightness;
            return HSL2RGB(hsl);
        }

        /// <summary>
        /// S is (max - min) / max, so 0 gives a gray at the current L and 1 drives the smallest
        /// channel to 0.
        /// </summary>
        public static Color SetSaturation(Color c, double Saturation)
        {
            HSL hsl = RGB2HSL(c);
            hsl.S = Saturation;
            return HSL2RGB(hsl);
        }

        public static Color ModifySaturation(Color c, double Saturation)
        {
            HSL hsl = RGB2HSL(c);
            hsl.S *= Saturation;
            return HSL2RGB(hsl);
        }

        public static Color SetHue(Color c, double Hue)
        {
            HSL hsl = RGB2HSL(c);
            hsl.H = Hue;
            return HSL2RGB(hsl);
        }

        /// <summary>
        /// The hue is multiplied, not shifted, so a hue of 0 stays 0 and any product above 1 clamps
        /// to 1.
        /// </summary>
        public static Color ModifyHue(Color c, double Hue)
        {
            HSL hsl = RGB2HSL(c);
            hsl.H *= Hue;
            return HSL2RGB(hsl);
        }

        /// <summary>
        /// r becomes the largest channel (L*255) and v the smallest ((1-S)*L*255). The hue picks
        /// one of six ranges, and that range decides which channel gets r, which gets v and which
        /// gets the in-between value g. Since 1530 = 6*255, g moves by exactly r - v across a range
        /// 1/6 wide: it rises from v in the 1st, 3rd and 5th ranges and falls from r in the others.
        /// Example: H 0.583, S 1, L 1 gives r 255 and v 0, and H falls in the 3/6..4/6 range. Then
        /// g = Round(255 - 0.083*1530) = 128, so the result is (0, 128, 255).
        /// </summary>
        public static Color HSL2RGB(HSL hsl)
        {
            int r = Round(hsl.L * 255);
            int g;
            int v = Round((1.0 - hsl.S) * (hsl.L / 1.0) * 255);
            double sextant = (r - v) / 255.0;
            // A hue exactly on a boundary, such as 1/6, takes the earlier branch. Both
            // neighbouring ranges give the same color there, (r, r, v) in this case.
            if (hsl.H >= 0.0 && hsl.H <= (1.0 / 6.0))
            {
                g = Round(((hsl.H - 0.0) * sextant * 1530.0 + v));
                return Color.FromArgb(r, g, v);
            }
            else if (hsl.H <= (2.0 / 6.0))
            {
                g = Round((-(hsl.H - (1.0 / 6.0)) * sextant) * 1530.0 + r);
                return Color.FromArgb(g, r, v);
            }
            else if (hsl.H <= (3.0 / 6.0))
            {
                g = Round(((hsl.H - (2.0 / 6.0)) * sextant) * 1530.0 + v);
                return Color.FromArgb(v, r, g);
            }
            else if (hsl.H <= (4.0 / 6.0))
            {
                g = Round((-(hsl.H - (3.0 / 6.0)) * sextant) * 1530.0 + r);
                return Color.FromArgb(v, g, r);
            }
            else if (hsl.H <= (5.0 / 6.0))
            {
                g = Round((((hsl.H - (4.0 / 6.0)) * sextant) * 1530.0 + v));
                return Color.FromArgb(g, v, r);
            }
            else if (hsl.H <= (6.0 / 6.0))
            {
                g = Round((-(hsl.H - (5.0 / 6.0)) * sextant) * 1530.0 + r);
                return Color.FromArgb(r, v, g);
            }
            // No range matches only for a NaN hue, which passes through the clamping setter
            // unchanged. That case gives opaque black.
            return Color.FromArgb(0,0,0);
        }

        /// <summary>
        /// L is the largest channel / 255, S is (max - min) / max, and H is the six-sector hue
        /// angle divided by 360, which puts it in 0..1. Alpha is ignored. Example: (0, 128, 255)
        /// gives max 255, min 0, L 1, S 1 and H = (240 - 60*128/255)/360 ≈ 0.583, which HSL2RGB
        /// turns back into (0, 128, 255).
        /// </summary>
        public static HSL RGB2HSL(Color c)
        {
            HSL hsl = new HSL();
            int max, min;

            max = min = 0;
            if (c.R > c.G)
            {
                max = c.R;
                min = c.G;
            }
            else
            {
                max = c.G;
                min = c.R;
            }
            if (c.B > max)
            {
                max = c.B;
            }
            else if (c.B < min)
            {
                min = c.B;
            }
            int delta = max - min;
            int sum = max + min;

            hsl.L = (double)max / 255.0;

            if (max == 0)
            {
                hsl.S = 0.0;
            }
            else
            {
                hsl.S = (double)delta / (double)max;
            }

            double qdelta;
            // Grays have a delta of 0. With qdelta 0 the hue terms vanish, and since max equals R
            // they take the red branch and end with H 0.
            if (delta == 0)
            {
                qdelta = 0.0;
            }
            else
            {
                qdelta = 60.0 / delta;
            }

            if (max == c.R)
            {
                // When red is the largest channel and B exceeds G, the raw angle is negative, so
                // adding 360 wraps it. For example, (255, 0, 128) gives (360 - 60*128/255)/360 ≈
                // 0.916.
                if (c.G < c.B)
                    hsl.H = (360.0 + (qdelta * (c.G - c.B))) / 360.0;
                else
                    hsl.H = (qdelta * (c.G - c.B)) / 360.0;
            }
            else if (max == c.G)
            {
                hsl.H = (120.0 + (qdelta * (c.B - c.R))) / 360.0;
            }
            else if (max == c.B)
            {
                hsl.H = (240.0 + (qdelta * (c.R - c.G))) / 360.0;
            }
            else
            {
                hsl.H = 0.0;
            }
            return hsl;
        }

        /// <summary>
        /// C, M and Y are each 1 minus the channel fraction, and K is their minimum. K is not
        /// subtracted from C, M and Y, so CMYK2RGB can ignore K and still give the input back.
        /// Example: (255, 128, 0) gives C 0, M ≈ 0.498, Y 1 and K 0.
        /// </summary>
        public static CMYK RGB2CMYK(Color c)
        {
            CMYK cmyk = new CMYK();

            double minCMY = 1;
            cmyk.C = (255 - c.R) / 255.0;
            if (minCMY > cmyk.C)
                minCMY = cmyk.C;

            cmyk.M = (255 - c.G) / 255.0;
            if (minCMY > cmyk.M)
                minCMY = cmyk.M;

            cmyk.Y = (255 - c.B) / 255.0;
            if (minCMY > cmyk.Y)
                minCMY = cmyk.Y;

            if (minCMY > 0)
                cmyk.K = minCMY;

            return cmyk;
        }

        /// <summary>
        /// Converts from CMYK to Red, Green, Blue
        /// </summary>
        /// <returns></returns>
        public static Color CMYK2RGB(CMYK _cmyk)
        {
            int red = Round(255 - (255 * _cmyk.C));
            int green = Round(255 - (255 * _cmyk.M));
            int blue = Round(255 - (255 * _cmyk.Y));

            return Color.FromArgb(red, green, blue);
        }
        #endregion

        #region private methods
        /// <summary>
        /// Rounds half up by truncating and then checking two decimals. For 127.5, val*100 is 12750
        /// and the remainder is 50, so the result is 128; 127.49 gives 127. For negative input the
        /// remainder is never positive, so the value is only truncated toward zero.
        /// </summary>
        private static int Round(double val)
        {
            int intVal = (int)val;
            int twoDecVals = (int)(val * 100);
            if (twoDecVals % 100 >= 50)
                intVal++;

            return intVal;
        }
        #endregion
    }

    /// <summary>
    /// Stores hue, saturation and brightness as fractions, and each setter clamps values above 1 or
    /// below 0. A new instance starts at 0, 0, 0.
    /// </summary>
    public class HSL
    {
        private double m_H;
        private double m_S;
        private double m_L;

        #region HSL
        public HSL()
        {
            m_H = 0;
            m_S = 0;
            m_L = 0;
        }
        #endregion //constructor

        #region Properties
    	public double H 
    	{
            get { return this.m_H; }
            set
            {
                this.m_H = value;
                this.m_H = (this.m_H > 1.0 ? 1.0 : (this.m_H < 0.0 ? 0.0 : this.m_H));
            }
    	}

        public double S
        {
            get { return this.m_S; }
            set
            {
                this.m_S = value;
                this.m_S = (this.m_S > 1.0 ? 1.0 : (this.m_S < 0.0 ? 0.0 : this.m_S));
            }
        }

        public double L
        {
            get { return this.m_L; }
            set
            {
                this.m_L = value;
                this.m_L = (this.m_L > 1.0 ? 1.0 : (this.m_L < 0.0 ? 0.0 : this.m_L));
            }
        }
        #endregion //properties
    }

    public class CMYK
    {
        private double m_C;
        private double m_M;
        private double m_Y;
        private double m_K;

        #region CMYK
        public CMYK()
        {
            m_C = 0;
            m_M = 0;
            m_Y = 0;
            m_K = 0;
        }
        #endregion //constructor

        #region Properties
        public double C
        {
            get { return this.m_C; }
            set
            {
                this.m_C = value;
                this.m_C = (this.m_C > 1.0 ? 1.0 : (this.m_C < 0.0 ? 0.0 : this.m_C));
            }
        }

        public double M
        {
            get { return this.m_M; }
            set
            {
                this.m_M = value;
                this.m_M = (this.m_M > 1.0 ? 1.0 : (this.m_M < 0.0 ? 0.0 : this.m_M));
            }
        }

        public double Y
        {
            get { return this.m_Y; }
            set
            {
                this.m_Y = value;
                this.m_Y = (this.m_Y > 1.0 ? 1.0 : (this.m_Y < 0.0 ? 0.0 : this.m_Y));
            }
        }

        public double K
        {
            get { return this.m_K; }
            set
            {
                this.m_K = value;
                this.m_K = (this.m_K > 1.0 ? 1.0 : (this.m_K < 0.0 ? 0.0 : this.m_K));
            }
        }
        #endregion //properties
    }
}
