using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;

using System.Xml;
using OpenTK.Mathematics;
using EVRALIX.Common.SystemHelpers;
using System.Linq.Expressions;

namespace EVRALIX.Common.Graphics
{
    #region "Base Color Scheme"

    /// <summary>
    /// Base class for color ramp.
    /// </summary>
    public class ColorRamp: IComparable<ColorRamp>
    {
        /// <summary>
        /// Color ramp Id.
        /// </summary>
        protected int m_id;
        /// <summary>
        /// Color ramp name, need not be unique.
        /// </summary>
        protected string m_name = "Default";
        /// <summary>
        /// Color ramp type.
        /// </summary>
        protected ColorFillStyle m_type = ColorFillStyle.Gradient;
        /// <summary>
        /// Control point and their stop values.
        /// </summary>
        protected ColorBlend m_blend;
        /// <summary>
        /// Alpha channel value. [0,255]
        /// </summary>
        protected byte m_opacity = 255;
        /// <summary>
        /// Single color, applicable when color ramp is single color type. 
        /// </summary>
        protected Color m_color = Color.Gray;
        /// <summary>
        /// Color used for missing values.
        /// </summary>
        protected Color m_missing = Color.Transparent;
        /// <summary>
        /// Color used for values over the max color stop point.
        /// </summary>
        protected Color m_above = Color.Transparent;
        /// <summary>
        /// Color used for values bellow the min color stop point.
        /// </summary>
        protected Color m_bellow = Color.Transparent;
        /// <summary>
        /// Minium value.
        /// </summary>
        protected float m_min;
        /// <summary>
        /// Maximum value.
        /// </summary>
        protected float m_max = 1.0f;
        /// <summary>
        /// Offset value.
        /// </summary>
        protected double m_offset;
        /// <summary>
        /// Scale factor.
        /// </summary>
        protected double m_scale = 1.0f;
        /// <summary>
        /// Floating point tolorance for comparison.
        /// </summary>
        protected float m_tol = 1e-30f;
        /// <summary>
        /// Reverse the color.
        /// </summary>
        protected bool m_reverse;
        /// <summary>
        /// Values are computed based on color blend max and min elements or user defined by the setlimit function.
        /// </summary>
        protected bool m_auto = true;
        /// <summary>
        /// Whether to display the variable or not.
        /// </summary>
        protected bool m_visible = true;

        public bool IsReverseLegend = false;

        #region "Constructor"

        /// <summary>
        /// Default constructor.
        /// </summary>
        public ColorRamp()
        {
            this.SetColors(new int[] { 0xFF, 0xFFFF, 0xFF00, 0xFFFF00, 0xFF0000 });
        }

        /// <summary>
        /// Quick constructor for simple color ramp display.
        /// </summary>
        /// <param name="id">Color ramp id.</param>
        /// <param name="name">Color ramp name.</param>
        /// <param name="colors">Array of 24-bit BGR color codes with the most common byte order in the hex letter as follows:
        /// 0xFFB2A4 means 255 in blue, 178 in green and 164 in red.</param>
        public ColorRamp(int id, string name, int[] colors)
        {
            m_id = id;
            m_name = name;

            this.SetColors(colors);
        }

        /// <summary>
        /// Quick constructor for simple color ramp display given potential color values.
        /// </summary>
        /// <param name="id">Color ramp id.</param>
        /// <param name="name">Color ramp name.</param>
        /// <param name="colors">Array of 24-bit BGR color codes with the most common byte order in the hex letter as follows:
        /// 0xFFB2A4 means 255 in blue, 178 in green and 164 in red.</param>
        /// <param name="values">Array of values corresponding to the color codes.</param>
        public ColorRamp(int id, string name, int[] colors, float[] values)
        {
            m_id = id;
            m_name = name;

            this.SetColors(colors, values);
        }

        /// <summary>
        /// Color ramp constructor.
        /// </summary>
        /// <param name="id">Color ramp id value.</param>
        /// <param name="name">Color ramp name.</param>
        /// <param name="colors">Array of color values.</param>
        /// <param name="values">Corresponding poistion values.</param>
        public ColorRamp(int id, string name, Color[] colors, float[] values)
        {
            m_id = id;
            m_name = name;

            this.SetColors(colors, values);
        }

        #endregion

        #region "Simple Properties"

        /// <summary>
        /// For floating point comparison.
        /// </summary>
        public float Tolerance
        {
            get {return m_tol;}
            set {m_tol = value;}
        }

        /// <summary>
        /// Color ramp ID.
        /// </summary>
        public int ID
        {
            get { return m_id; }
            set { m_id = value; }
        }

        /// <summary>
        /// Color ramp name.
        /// </summary>
        public string Name
        {
            get { return m_name; }
            set { m_name = value; }
        }

        /// <summary>
        /// Color ramp type.
        /// </summary>
        public ColorFillStyle Type
        {
            get { return m_type; }
            set { m_type = value; }
        }

        /// <summary>
        /// Opcaity.
        /// </summary>
        public byte Opacity
        {
            get { return m_opacity; }
            set { m_opacity = value; }
        }

        /// <summary>
        /// Color blend used by the color ramp.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Localizable(false)]
        public ColorBlend ColorBlend
        {
            get { return m_blend; }
            set { m_blend = value; }
        }

        /// <summary>
        /// Length of color stops.
        /// </summary>
        public int Count
        {
            get
            {
                if (m_blend != null)
                {
                    return m_blend.Colors.Length;
                }
                else
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Color used for display.
        /// </summary>
        public Color SingleColor
        {
            get { return m_color; }
            set { m_color = value; }
        }

        /// <summary>
        /// Color used for NaN.
        /// </summary>
        public Color MissingColor
        {
            get { return m_missing; }
            set { m_missing = value; }
        }

        /// <summary>
        /// Color used when variable is over the max value.
        /// </summary>
        public Color OverColor
        {
            get { return m_above; }
            set { m_above = value; }
        }

        /// <summary>
        /// Color used when variable is bellow the min value.
        /// </summary>
        public Color UnderColor
        {
            get { return m_bellow; }
            set { m_bellow = value; }
        }

        /// <summary>
        /// Whether to compute color ramp values automatically, good for raster and mesh. False if using set color limits.
        /// </summary>
        public bool IsAuto
        {
            get { return m_auto; }
            set { m_auto = value; }
        }

        /// <summary>
        /// Invert color bands for better visual effect.
        /// </summary>
        public bool IsReverse
        {
            get 
            {
                return m_reverse;
            }
            set 
            {
                // The swap happens only on a real change. Setting the same value twice would
                // otherwise swap the out-of-range colors back.
                if (m_reverse != value)
                {
                    // The Under and Over colors are swapped so they keep matching the ends of the
                    // flipped ramp.
                    this.SwapOutOfRangeColors();
                    m_reverse = value;
                }
            }
        }

        /// <summary>
        /// Display color related to the value or mesh?
        /// </summary>
        public bool IsVisible
        {
            get { return m_visible; }
            set { m_visible = value; }
        }

        /// <summary>
        /// Minimum value of this ramp.
        /// </summary>
        public float MinValue
        {
            get { return m_min; }
        }

        /// <summary>
        /// Maximum value of this ramp.
        /// </summary>
        public float MaxValue
        {
            get { return m_max; }
        }

        /// <summary>
        /// Color ramp display.
        /// </summary>
        public string Format = "F4";

        #endregion

        #region "Methods"

        /// <summary>
        /// Converting from ramped value to the actual value based auto computed or manually
        /// set max/min values.
        /// </summary>
        /// <param name="value">Actual value.</param>
        /// <returns></returns>
        public float Value(float value)
        {
            // Inverse of Position: maps a normalized position back to a data value. With limits 10
            // and 20 (scale 0.1, offset -1), position 0.5 gives (0.5 + 1) / 0.1 = 15.
            return (float)((value - m_offset) / m_scale);
        }

        /// <summary>
        /// Converting from actual value to the ramped value based auto computed or manually
        /// set max/min values.
        /// </summary>
        /// <param name="value">Actual value.</param>
        /// <returns></returns>
        public float Position(float value)
        {
            // Maps a data value onto the normalized [0,1] ramp axis. With limits 10 and 20, the
            // value 15 gives 15 * 0.1 - 1 = 0.5. Values outside the limits fall outside [0,1].
            return (float)(value*m_scale+m_offset);
        }

        /// <summary>
        /// Set scaling of the linear interpolation.
        /// </summary>
        /// <param name="minvalue">Mimimum value.</param>
        /// <param name="maxvalue">Maximum value.</param>
        public void SetLimits(double minvalue, double maxvalue)
        {
            // NaN limits are treated as zero, so scale and offset never become NaN.
            if (double.IsNaN(minvalue)) minvalue = 0;
            if (double.IsNaN(maxvalue)) maxvalue = 0;

            // The limits are ordered here, so callers may pass them in either order.
            m_min = (float)(minvalue < maxvalue ? minvalue : maxvalue);
            m_max = (float)(minvalue > maxvalue ? minvalue : maxvalue);

            float l_val_rang = m_max - m_min;
            // Scale and offset map m_min to 0 and m_max to 1. For 10 and 20: scale = 1/10 = 0.1
            // and offset = -10 * 0.1 = -1. A range no wider than m_tol keeps scale 1, which avoids
            // dividing by zero.
            m_scale = l_val_rang > m_tol ? 1.0f / l_val_rang : 1.0f;
            m_offset = -m_min * m_scale;
        }

        /// <summary>
        /// <para>Defining color ramp by a set of integers.</para>
        /// <para>Position values are derived equally based on the count.</para>
        /// </summary>
        /// <param name="colors">Array of integers representing B-G-R values. {Blue Type},{Green Type},{Red Type}</param>
        public void SetColors(int[] colors)
        {
            int l_count = colors.Length;
            // The stops are spread evenly over [0,1]. With five colors the spacing is 1/4, so the
            // positions are 0, 0.25, 0.5, 0.75 and 1.
            float l_pos = 1.0f / (l_count - 1);

            //create blend 
            m_blend = new ColorBlend(l_count);

            for (int i = 0; i < l_count; i++)
            {
                // The opacity goes into the top byte and the low 24 bits are passed as is to
                // Color.FromArgb(int), which reads them as 0xRRGGBB.
                int c = (m_opacity & 255) << 24 | colors[i];
                m_blend.Colors[i] = Color.FromArgb(c);
                m_blend.Positions[i] = i * l_pos;      
            }

            // Out-of-range colors are reset to the new end colors, so any earlier Over or Under
            // color is replaced.
            this.SetOutOfRangeColors();
        }

        /// <summary>
        /// Setting color blends.
        /// </summary>
        /// <param name="colors">Array of integers.</param>
        /// <param name="values">Corresponding position values.</param>
        public void SetColors(int[] colors, float[] values)
        {
            int l_count = colors.Length;

            //create blend 
            m_blend = new ColorBlend(l_count);
            for (int i = 0; i < l_count; i++)
            {
                int c = (m_opacity & 255) << 24 | colors[i];
                m_blend.Colors[i] = Color.FromArgb(c);
                //either normalized between 0 and 1 or actual value
                m_blend.Positions[i] = (float)(values[i] >= 0f && values[i] <= 1 ? values[i] : values[i] * m_scale + m_offset);
            }

            this.SetOutOfRangeColors();
        }

        /// <summary>
        /// Setting color blends.
        /// </summary>
        /// <param name="colors">Array of integers.</param>
        /// <param name="values">Corresponding position values.</param>
        public void SetColors(Color[] colors, float[] values)
        {
            int l_count = colors.Length;

            //create blend 
            m_blend = new ColorBlend(l_count);
            for (int i = 0; i < l_count; i++)
            {  
                m_blend.Colors[i] = colors[i];
                //either normalized between 0 and 1 or actual value
                m_blend.Positions[i] = (float)(values[i] >= 0f && values[i] <= 1 ? values[i] : values[i] * m_scale + m_offset);
            }

            this.SetOutOfRangeColors();
        }

        /// <summary>
        /// Set the out of range colors. By defualt, the begining and ending colors are used. However, out of range
        /// colors are often transparent which isn't a desirable feature when displaying contours or shading.
        /// </summary>
        public void SetOutOfRangeColors()
        {
            // This assumes the blend has at least one color.
            int l_count = m_blend.Colors.Length;

            m_bellow = m_blend.Colors[0];
            m_above = m_blend.Colors[l_count - 1];

            //reverse colors
            if (m_reverse)
            {
                m_bellow = m_blend.Colors[l_count - 1];
                m_above = m_blend.Colors[0];
            }
        }

        /// <summary>
        /// Setting under and over range colors due to reverse colors.
        /// </summary>
        public void SwapOutOfRangeColors()
        {
            Color lTemp = m_bellow;
            Color lTemp2 = m_above;
            m_bellow = lTemp2;
            m_above = lTemp;
        }

        /// <summary>
        /// Get color brush.
        /// </summary>
        /// <param name="rect">Rectangle area.</param>
        /// <returns></returns>
        public Brush LinearBrush(RectangleF rect)
        {
            PointF pt1, pt2;

            // When reversed, the gradient runs right to left across the rectangle.
            if (!m_reverse)
            {
                pt1 = rect.Location;
                pt2 = new PointF(pt1.X + rect.Width, pt1.Y);
            }
            else
            {
                pt2 = rect.Location;
                pt1 = new PointF(pt2.X + rect.Width, pt2.Y);
            }

            return this.LinearBrush(pt1,pt2);
        }

        /// <summary>
        /// Get color brush.
        /// </summary>
        /// <param name="pt1">Top left point.</param>
        /// <param name="pt2">Bottom right point.</param>
        /// <returns></returns>
        public Brush LinearBrush(PointF pt1, PointF pt2)
        {
            int l_count = m_blend.Colors.Length;

            // A LinearGradientBrush needs at least two interpolation colors, so empty and
            // single-color blends fall back to solid brushes.
            if (l_count < 1) return new SolidBrush(Color.Transparent);
            if (l_count < 2) return new SolidBrush(m_blend.Colors[0]);

            // The start and end colors here are placeholders. InterpolationColors replaces them
            // with the blend.
            LinearGradientBrush l_brush = new LinearGradientBrush(pt1, pt2, Color.Black, Color.White);
            l_brush.InterpolationColors = m_blend;
            return l_brush;
        }

        public static Color InvertedColor(Color color)
        {
            // The alpha is kept and each RGB channel is mirrored, so 0x20 becomes 0xDF.
            return Color.FromArgb(color.A, 0xff - color.R, 0xff - color.G, 0xff - color.B);
        }

        private double Interpolate(double d1, double d2, double fraction)
        {
            return d1 + (d2 - d1) * fraction;
        }

        /// <summary>
        /// Linear interpolation.
        /// </summary>
        /// <param name="color1">Color value one.</param>
        /// <param name="color2">Color value two.</param>
        /// <param name="fraction">Ratio of the two values. (Value1#-Value2#)/(Value-Value2#)</param>
        /// <returns>Interpolated color value.</returns>
        public virtual Color Interpolate(Color color1, Color color2, double fraction)
        {
            // Alpha is not interpolated. The three-argument FromArgb below always returns an
            // opaque color.
            double R = Interpolate(color1.R, color2.R, fraction);
            double G = Interpolate(color1.G, color2.G, fraction);
            double B = Interpolate(color1.B, color2.B, fraction);

            return Color.FromArgb((int)Math.Round(R), (int)Math.Round(G), (int)Math.Round(B));
        }

        /// <summary>
        /// Clamping.
        /// </summary>
        /// <param name="value">Value.</param>
        /// <param name="min">Min value.</param>
        /// <param name="max">Max value.</param>
        /// <returns></returns>
        public static double Clamp(double value, double min, double max)
        {
            if (value < min) return min;
            if (value > max) return max;
            return value;
        }

        /// <summary>
        /// This maps a value to a color in the same way as Interpolate(float), but every result,
        /// including the missing, under and over colors, goes through the optional inversion.
        /// </summary>
        public virtual Color Interpolate_EE3340(float value, bool inverted = false)
        {
            if (float.IsNaN(value))
            {
                // NaN marks a missing value and returns the missing color without applying
                // opacity.
                return ApplyInversion(m_missing, inverted);
            }

            int numColors = m_blend.Colors.Length;
            if (numColors < 1 || m_type == ColorFillStyle.None)
            {
                return ApplyInversion(Color.Transparent, inverted);
            }

            if (m_type == ColorFillStyle.SingleColor)
            {
                return ApplyInversion(ApplyOpacity(m_color), inverted);
            }

            // If there's only one color in the blend
            if (numColors == 1)
            {
                // Handle the case when the ColorBlend contains only one color

                Color singleColor = m_reverse ? m_blend.Colors[numColors - 1] : m_blend.Colors[0];

                return ApplyInversion(ApplyOpacity(singleColor), inverted);
            }

            // Normalize value to the range [0, 1]
            double normalizedValue = value * m_scale + m_offset;

            // Values just past the ends, within m_tol, are clamped back to the ramp instead of
            // getting the out-of-range colors.
            if (normalizedValue < -m_tol)
            {
                return ApplyInversion(m_bellow, inverted);
            }

            if (normalizedValue > 1.0f + m_tol)
            {
                return ApplyInversion(m_above, inverted); 
            }

            normalizedValue = Clamp(normalizedValue, 0, 1);

            if (m_reverse)
            {
                // Reversing happens after clamping, so the Under and Over checks above still refer
                // to the unreversed data range.
                normalizedValue = 1 - normalizedValue;
            }


            if (m_type == ColorFillStyle.Range)
            {
                // Banded mode uses the last stop at or below the position, with no blending. This
                // assumes the first position is at or below 0. Otherwise the index is -1.
                int gradIndex = Array.FindLastIndex(m_blend.Positions, pos => normalizedValue >= pos);
                var blend = m_blend.Colors[gradIndex];
                return ApplyInversion(ApplyOpacity(blend), inverted);
            }

            // When the limits collapse, every value maps to the middle of the ramp instead of an
            // arbitrary end.
            if (Math.Abs(m_max - m_min) < m_tol)
            {
                //cannot determine color:  5 ramp gives yellow when max-min~0
                normalizedValue = 0.5;
            }


            // Find the two colors in the ColorBlend that the value falls between
            int lastInx = Array.FindLastIndex(m_blend.Positions, pos => normalizedValue >= pos);
            // FindLastIndex returns -1 when the position is below every stop. The two checks below
            // handle both ends before nextInx is used.
            int nextInx = lastInx + 1;

            // Check if value is below the lowest position
            if (lastInx < 0)
            {
                return ApplyInversion(ApplyOpacity(m_blend.Colors[0]), inverted);
            }

            // Check if value is above the highest position
            if (lastInx >= m_blend.Positions.Length - 1)
            {
                return ApplyInversion(ApplyOpacity(m_blend.Colors[m_blend.Positions.Length - 1]), inverted);
            }

            // Interpolate between the two colors
            float segmentFactor = (float)((normalizedValue - m_blend.Positions[lastInx]) / (m_blend.Positions[nextInx] - m_blend.Positions[lastInx]));
            Color interpolatedColor = InterpolateColors(m_blend.Colors[lastInx], m_blend.Colors[nextInx], segmentFactor);

            return ApplyInversion(ApplyOpacity(interpolatedColor), inverted);

        }

        // Apply opacity to the color
        private Color ApplyOpacity(Color color)
        {
            // The ramp opacity replaces the color's own alpha.
            return Color.FromArgb(m_opacity, color.R, color.G, color.B);
        }

        // Apply color inversion if requested
        private Color ApplyInversion(Color color, bool inverted)
        {
            if (!inverted)
                return color;

            return Color.FromArgb(color.A, 255 - color.R, 255 - color.G, 255 - color.B);
        }

        // Helper function to interpolate between two colors
        private Color InterpolateColors(Color start, Color end, float factor)
        {
            // The fractional channel is truncated toward zero by the byte cast, not rounded.
            byte r = (byte)(start.R + factor * (end.R - start.R));
            byte g = (byte)(start.G + factor * (end.G - start.G));
            byte b = (byte)(start.B + factor * (end.B - start.B));
            // The start color's alpha is kept, and ApplyOpacity then overrides it.
            return Color.FromArgb(start.A, r, g, b);  // Alpha can also be interpolated if needed
        }


        /// <summary>
        /// Get color given a value.
        /// </summary>
        /// <param name="value">Value.</param>
        public virtual Color Interpolate(float value, bool inverted = false)
        {

            // This maps a value to a color. NaN returns the missing color, values outside the
            // limits return the Under or Over color, and both are returned without the opacity or
            // inversion applied.
            if (float.IsNaN(value))
            {
                return m_missing;
            }

            int l_count = m_blend.Colors.Length;

            //init color
            Color color = Color.Transparent;

            double l_pos = 0;

            //invalid
            if (l_count < 1 || m_type == ColorFillStyle.None) 
                return color;

            //single color
            if (m_type == ColorFillStyle.SingleColor)
            {
                // A single-color ramp ignores the value and uses SingleColor with the ramp
                // opacity. Inversion is not applied here.
                return Color.FromArgb(m_opacity, m_color.R, m_color.G, m_color.B);
            } 

            //only one blend color
            if (l_count == 1)
            {
                color = m_reverse ? m_blend.Colors[l_count - 1] : m_blend.Colors[0];
                color = Color.FromArgb(m_opacity, color.R, color.G, color.B);
                return inverted ? InvertedColor(color): color;
            }

            int l_ind;

            //value discrete
            if (m_type == ColorFillStyle.Range)
            {
                //adjust position
                l_pos = value * m_scale + m_offset;

                // Banded mode tests range bounds before clamping, so only values beyond the
                // tolerance get the out-of-range colors.
                if (l_pos < -m_tol) return m_bellow;
                if (l_pos > 1f + m_tol) return m_above;

                l_pos = l_pos < 0 ? 0 : (l_pos > 1 ? 1 : l_pos);

                //reverse position for decreasing color
                if (m_reverse)
                {
                    l_pos = 1.0 - l_pos;
                }

                // The search starts at the last stop and walks down to the first stop whose
                // position is at or below l_pos. Stop 0 is the floor.
                l_ind = l_count > 1 ? l_count - 1 : 0;

                // This walk assumes the positions are in ascending order.
                while (l_pos < m_blend.Positions[l_ind] && l_ind > 0)
                {
                    l_ind--;
                }

                color = m_blend.Colors[l_ind];
                color = Color.FromArgb(m_opacity, color.R, color.G, color.B);
                return inverted ? InvertedColor(color) : color;
            }

            //adjust position
            l_pos = value * m_scale + m_offset;

            // Range checks come before the degenerate-range override below. A collapsed range can
            // still report Under or Over for values far from the limits.
            if (l_pos < -m_tol) return m_bellow;
            if (l_pos > 1.0f + m_tol) return m_above;

            l_pos = l_pos < 0 ? 0 : (l_pos > 1 ? 1 : l_pos);

            //if max-min <= m_tol the range is degenerate and cannot be determine by the computed position alone,
            //a desirable color should be returned
            if (Math.Abs(m_max - m_min) < m_tol)
            {
                //cannot determine color:  5 ramp gives yellow when max-min~0
                l_pos = 0.5;
            }

            //reverse position for decreasing color
            if (m_reverse)
            {
                l_pos = 1.0 - l_pos;
            }

            //find the bounding values
            l_ind = l_count > 1 ? l_count - 2 : 0;

            // This walk stops at the lower stop of the bracketing segment. For positions 0, 0.25,
            // 0.5, 0.75, 1 and l_pos 0.6, it stops at index 2.
            while (l_pos < m_blend.Positions[l_ind] && l_ind > 0)
            {
                l_ind--;
            }

            // This is the fraction across the segment. With l_pos 0.6 between 0.5 and 0.75, it
            // gives 0.1 / 0.25 = 0.4. Two equal positions would divide by zero here.
            float l_f = (float)(l_pos - m_blend.Positions[l_ind]) / (m_blend.Positions[l_ind + 1] - m_blend.Positions[l_ind]);

            byte a = m_opacity;
            // Each channel moves linearly between the two stops and is truncated by the byte cast.
            // Red going from 0 to 255 at 0.4 gives 102.
            byte r = (byte)(m_blend.Colors[l_ind].R + l_f * (m_blend.Colors[l_ind + 1].R - m_blend.Colors[l_ind].R));
            byte g = (byte)(m_blend.Colors[l_ind].G + l_f * (m_blend.Colors[l_ind + 1].G - m_blend.Colors[l_ind].G));
            byte b = (byte)(m_blend.Colors[l_ind].B + l_f * (m_blend.Colors[l_ind + 1].B - m_blend.Colors[l_ind].B));

            if (inverted)
            {
                r = (byte)(0xff - r);
                g = (byte)(0xff - g);
                b = (byte)(0xff - b);
            }

            color = Color.FromArgb(a, r, g, b);

            return color;
        }

        /// <summary>
        /// Returns the color as a Vector4 with each channel in [0,1], ready for OpenGL-style
        /// shaders.
        /// </summary>
        public Vector4 GetColor(float value, bool inverted = false)
        {
            float f8 = 1f / 255f;
            Color color = this.Interpolate(value, inverted);

            // A fully transparent color, such as a transparent Under or Over color, stays
            // invisible. Any other color takes the ramp opacity instead of its own alpha.
            if (color.A == 0)
            {
                return new Vector4(f8 * color.R, f8 * color.G, f8 * color.B, 0);
            }
            else
            {
                return new Vector4(f8 * color.R, f8 * color.G, f8 * color.B, f8 * m_opacity);
            }
        }

        public Vector4 GetColor2(Color color, bool inverted = false)
        {
            // Transparent is detected by its full ARGB value. It maps to red with zero alpha, so
            // it is invisible unless blending ignores alpha.
            if (color.ToArgb() == Color.Transparent.ToArgb())
            {
                return new Vector4(1.0f, 0f, 0f, 0);
            }

            float f8 = 1f / 255f;
            return new Vector4(f8 * color.R, f8 * color.G, f8 * color.B, f8 * m_opacity);
        }

        /// <summary>
        /// Fills a triangle with color.
        /// </summary>
        /// <param name="g">Graphics device.</param>
        /// <param name="points">Three point vertices.</param>
        /// <param name="values">Correponding values associated with the three vertices.</param>
        public void FillTriangle(System.Drawing.Graphics g, PointF[] points, float[] values)
        {
            // Anything other than exactly three points and three values is ignored silently.
            if (points == null || values == null || points.Length != 3 || values.Length !=3)
                return;
            
            //sorting the values by ramp type: contains only three vertices
            int h = -1, l = -1;
            float max_value = float.MinValue ;
            float min_value = float.MaxValue ;

            for (int i = 0; i < 3; i++)
            {
                // The caller's values array is overwritten with normalized positions.
                values[i] = (float)(values[i] * m_scale + m_offset);
                
                if ( max_value < values[i])
                {
                    max_value = values[i];
                    h = i;
                }
                
                if (min_value > values[i])
                {
                    min_value = values[i];
                    l = i;
                }
            }

            const double d2 = 0.000000001;
            double d = max_value - min_value;

            // A nearly flat triangle has no usable gradient direction, so it is filled with one
            // color.
            if (d < d2)
            {
                Color dc = this.Interpolate(this.Value((max_value + min_value) / 2f), false);
                g.FillPolygon(new SolidBrush(dc), points);
                return;
            }

            //middle
            int m = 3 - (h + l);

            float fx0 = points[h].X;
            float fy0 = points[h].Y;
            float fv0 = values[h];

            float fx1 = points[m].X;
            float fy1 = points[m].Y;
            float fv1 = values[m];

            float fx2 = points[l].X;
            float fy2 = points[l].Y;
            float fv2 = values[l];

            float R0x, R0y;
            float Rjx, Rjy, i0, j0;
            float nx, ny, nz, nd;

            // When the high and middle values coincide, the line through those two vertices is an
            // isoline. The gradient then runs from its projection toward the low vertex.
            if ((values[h] - values[m]) < d2)
            {
                //high and middle values coincide: project the low vertex onto the line through them
                Rjx = fx2;
                Rjy = fy2;
                nx = fy1 - fy0;
                ny = fx0 - fx1;
                nz = -nx * fx0 - ny * fy0;
                nd = nx * nx + ny * ny;
                R0x = (ny * (ny * fx2 - nx * fy2) - nx * nz) / nd;
                R0y = (nx * (nx * fy2 - ny * fx2) - ny * nz) / nd;
            }
            else
            { 
                R0x = fx0;
                R0y = fy0;

                //normal of the plane through the three vertices
                nx = (fy0 - fy1) * (fv0 - fv2) - (fy0 - fy2) * (fv0 - fv1);
                ny = (fx0 - fx2) * (fv0 - fv1) - (fx0 - fx1) * (fv0 - fv2);
                nz = (fx0 - fx1) * (fy0 - fy2) - (fx0 - fx2) * (fy0 - fy1);
                nd = -(nx * fx0 + ny * fy0 + nz * fv0);
                nz = nz * fv2 + nd;
                nd = nx * nx + ny * ny;
                // R* is the projection onto the isoline of the low value. The vector from R0 to R*
                // spans the full value change from fv0 to fv2.
                Rjx = (ny * (ny * fx0 - nx * fy0) - nx * nz) / nd;
                Rjy = (nx * (nx * fy0 - ny * fx0) - ny * nz) / nd;
            }

            //'If R and R* are the same, then there is a singularity for our parametric interpolation function
            i0 = R0x - Rjx;
            j0 = R0y - Rjy;

            //Finally, we end up with two desired points: 
            float ratio = (float)((0f - fv0) / (fv2 - fv0));
            float p1x = R0x - ratio * i0;
            float p1y = R0y - ratio * j0;

            ratio = (float)((1f - fv0) / (fv2 - fv0));
            float p2x = R0x - ratio * i0;
            float p2y = R0y - ratio * j0;

            //' linear brush
            Brush brush = LinearBrush(new PointF(p1x, p1y), new PointF(p2x, p2y));
            g.FillPolygon(brush, points);
        }

        /// <summary>
        /// Fills a quad with color.
        /// </summary>
        /// <param name="g">Graphics device.</param>
        /// <param name="points">Quad points.</param>
        /// <param name="values">Values corresponding to four vertices.</param>
        public void FillQuadrilateral(System.Drawing.Graphics g, PointF[] points, float[] values)
        {
            if (points == null || values == null || points.Length != 4 || values.Length != 4)
                return;

            // The quad is split along the diagonal whose end values differ more. That diagonal
            // then lies inside both triangles and carries the steepest change. Both triangles
            // share the chosen diagonal.
            if (Math.Abs(values[0]-values[2]) > Math.Abs(values[1]- values[3]))
            {
                this.FillTriangle(g, new PointF[] { points[0], points[1], points[2] }, new float[] { values[0], values[1], values[2] });

                this.FillTriangle(g, new PointF[] { points[2], points[3], points[0] }, new float[] { values[2], values[3], values[0] });
            }
            else
            {
                this.FillTriangle(g, new PointF[] { points[1], points[2], points[3] }, new float[] { values[1], values[2], values[3] });

                this.FillTriangle(g, new PointF[] { points[3], points[0], points[1] }, new float[] { values[3], values[0], values[1] });
            }

        }

        #region "Ini"

        /// <summary>
        /// Save data to text file.
        /// </summary>
        /// <param name="fo">Stream writer.</param>
        /// <param name="Prefix">Section name.</param>
        public virtual void WriteIniFile(StreamWriter fo, string Prefix)
        {
            // Writes "Prefix.Key=value" lines. ReadIniFile expects the same key names and adds a
            // "." after the prefix itself.
            fo.WriteLine("{0}.Name={1}", Prefix, m_name);
            fo.WriteLine("{0}.ID={1}", Prefix, m_id);
            fo.WriteLine("{0}.Type={1}", Prefix, (int)this.m_type);
            fo.WriteLine("{0}.Active={1}", Prefix, m_visible);
            fo.WriteLine("{0}.Opacity={1}", Prefix, m_opacity);
            IniWriter.WriteColor(fo, Prefix + ".Single", m_color);
            IniWriter.WriteColor(fo, Prefix + ".Missing", m_missing);
            IniWriter.WriteColor(fo, Prefix + ".Bellow", m_bellow);
            IniWriter.WriteColor(fo, Prefix + ".Above", m_above);
            fo.WriteLine("{0}.Reverse={1}", Prefix, m_reverse);
            fo.WriteLine("{0}.Auto={1}", Prefix, m_auto);
            fo.WriteLine("{0}.Min={1}", Prefix, m_min);
            fo.WriteLine("{0}.Max={1}", Prefix, m_max);
            fo.WriteLine("{0}.Scale={1}", Prefix, m_scale);
            fo.WriteLine("{0}.Offset={1}", Prefix, m_offset);
            fo.WriteLine("{0}.Count={1}", Prefix, m_blend.Colors.Length);

            for (int i = 0; i < m_blend.Colors.Length; i++)
            {
                // Stops are numbered from 1. Each one is written as "color,position", where the
                // color is the full ARGB hex of the stop color.
                fo.WriteLine(Prefix + ".Blend_{0}={1}", i + 1, string.Format("{0:X6},{1}", m_blend.Colors[i].ToArgb(), m_blend.Positions[i]));
            }
        }

        /// <summary>
        /// Save data to text file.
        /// </summary>
        /// <param name="fi">Ini file.</param>
        /// <param name="Section">Section name.</param>
        /// <param name="Prefix">Key name.</param>
        public virtual void WriteIniFile(IniFile fi, string Section, string Prefix)
        {
            if (!string.IsNullOrEmpty(Prefix) && !(Prefix.EndsWith(".")))
            {
                Prefix = Prefix + ".";
            }

            fi.WriteString(Section, Prefix + "Name", m_name);
            fi.WriteInteger(Section, Prefix + "ID", m_id);
            fi.WriteInteger(Section, Prefix + "Type", (int)m_type);
            fi.WriteBoolean(Section, Prefix + "Active", m_visible);
            fi.WriteString(Section, Prefix + "Opacity", m_opacity.ToString());
            fi.WriteColor(Section, Prefix + "Single", m_color);
            fi.WriteColor(Section, Prefix + "Missing", m_missing);
            fi.WriteColor(Section, Prefix + "Bellow", m_bellow);
            fi.WriteColor(Section, Prefix + "Above", m_above);
            fi.WriteBoolean(Section, Prefix + "Reverse", m_reverse);
            fi.WriteBoolean(Section, Prefix + "Auto", m_auto);
            fi.WriteDouble(Section, Prefix + "Min", m_min);
            fi.WriteDouble(Section, Prefix + "Max", m_max);
            fi.WriteDouble(Section, Prefix + "Scale", m_scale);
            fi.WriteDouble(Section, Prefix + "Offset", m_offset);
            fi.WriteInteger(Section, Prefix + "Count", m_blend.Colors.Length);

            // A blend with a single stop is stored as SingleColor at position 1 instead of its own
            // stop.
            if (m_blend.Colors.Length > 1)
            {
                for (int i = 0; i < m_blend.Colors.Length; i++)
                {
                    fi.WriteString(Section, Prefix + string.Format("Blend_{0}", i + 1), string.Format("{0:x8},{1}", m_blend.Colors[i].ToArgb(), m_blend.Positions[i]));
                }
            }
            else
            {
                fi.WriteString(Section, Prefix + string.Format("Blend_{0}", 1), string.Format("{0:x8},{1}", m_color.ToArgb(), 1));
            }
        }

        /// <summary>
        /// Read data from ini file.
        /// </summary>
        /// <param name="fi">Ini file.</param>
        /// <param name="section">Section name.</param>
        /// <param name="prefix">Section key name.</param>
        public virtual void ReadIniFile(IniFile fi, string section, string prefix)
        {
            int count = 0;

            // A dot is appended to the prefix, so "Ramp" and "Ramp." read the same keys.
            if (!string.IsNullOrEmpty(prefix) && !(prefix.EndsWith(".")))
            {
                prefix = prefix + ".";
            }

            m_name = fi.ReadString(section, prefix + "Name", "");
            m_id =fi.ReadInteger(section, prefix + "ID", 0);
            // An opacity that is missing or does not parse leaves 0, which is fully transparent.
            byte.TryParse(fi.ReadString(section, prefix + "Opacity", ""), out m_opacity);
            m_type = (ColorFillStyle)fi.ReadInteger(section, prefix + "Type", (int)ColorFillStyle.Gradient);
            m_color = fi.ReadColor(section, prefix + "Single", "ff000000");
            m_missing = fi.ReadColor(section, prefix + "Missing", "ff000000");
            m_bellow = fi.ReadColor(section, prefix + "Bellow", "ff000000");
            m_above = fi.ReadColor(section, prefix + "Above", "ff000000");
            m_visible = fi.ReadBoolean(section, prefix + "Active", true);
            m_reverse = fi.ReadBoolean(section, prefix + "Reverse", true);
            m_auto = fi.ReadBoolean(section, prefix + "Auto", true);

            // Min, Max, Scale and Offset are restored only for manual limits. An automatic ramp
            // keeps its current limits.
            if (!m_auto)
            {
                m_min = (float)(fi.ReadDouble(section, prefix + "Min", 0));
                m_max = (float)(fi.ReadDouble(section, prefix + "Max", 0));
                m_scale = (float)(fi.ReadDouble(section, prefix + "Scale", 0));
                m_offset = (float)(fi.ReadDouble(section, prefix + "Offset", 0));
            }

            count = fi.ReadInteger(section, prefix + "Count", 0); 

            if (count > 0)
            {
                // A fresh ColorBlend starts with all colors and positions at their defaults. Stops
                // that are missing or malformed keep those defaults.
                int opacity = (m_opacity & 0xFF) << 24;

                m_blend = new ColorBlend(count);

                for (int i = 0; i < m_blend.Colors.Length; i++)
                {
                    string txt = fi.ReadString(section, prefix + string.Format("Blend_{0}", i + 1), "");

                    if (!string.IsNullOrEmpty(txt))
                    {
                        string[] parts = txt.Split(',');

                        if (parts.Length > 1)
                        {
                            m_blend.Colors[i] = ColorRamp.HexToColor(parts[0]);
                            // A position that does not parse keeps the existing value, which is 0
                            // in the fresh blend.
                            m_blend.Positions[i] = Utilities.ParseFltSafe(parts[1], m_blend.Positions[i]);
                        }
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Copy all fields from the supplied color ramp object.
        /// </summary>
        /// <param name="cormp"></param>
        public void UpdateSetting(ColorRamp cormp)
        {

            // Type, the missing color and the Under and Over colors are not copied. The blend is
            // taken by reference, so both ramps share the same stop arrays.
            m_name = cormp.Name;
            m_id = cormp.ID;
            m_opacity = cormp.Opacity;
            m_color = cormp.SingleColor;
            m_visible = cormp.IsVisible;
            m_reverse = cormp.IsReverse;
            m_auto = cormp.IsAuto;
            m_min = cormp.MinValue;
            m_max = cormp.MaxValue;
            m_scale = cormp.m_scale;
            m_offset = cormp.m_offset;
            m_blend = cormp.ColorBlend;
        }

        public static string HexConverter(Color c)
        {
            return string.Format("{0:x8}", c.ToArgb());
        }

        /// <summary>
        /// Converts 8 byte hex string to .net color structure.
        /// </summary>
        /// <param name="hex">8 byte hex string.</param>
        /// <returns>System.Drawing.Color structure.</returns>
        public static Color HexToColor(string hex)
        {
            int argb;

            // A short hex string is padded from the left with the start of "ff000000". "1234"
            // becomes "ff001234", and six digits become an opaque color.
            if (hex.Length < 8)
            {
                string buffer = "ff000000";
                hex = buffer.Substring(0, 8 - hex.Length) + hex;
            }

            argb = 0;
            try
            {
                // Hex strings that do not parse, or that are longer than eight digits, fall back
                // to 0, which is fully transparent black.
                argb = Convert.ToInt32(hex, 16);
            }
            catch { }
            return Color.FromArgb(argb);
        }

        #region "XML"

        /// <summary>
        /// Read data from xml file.
        /// </summary>
        /// <param name="root">Root xml node.</param>
        public void ReadXml(XmlNode root)
        {
            int lc = 0;
            XmlAttributeCollection lAttr = root.Attributes;

            // Every attribute read here must be present. A missing attribute is null, and reading
            // its Value throws.
            m_name = lAttr["name"].Value;
            int.TryParse(lAttr["id"].Value, out m_id);
            byte.TryParse(lAttr["opacity"].Value, out m_opacity);

            int l_color = Utilities.ParseHex(lAttr["color"].Value, 0);
            m_color = System.Drawing.Color.FromArgb(l_color);

            float.TryParse(lAttr["min"].Value, out m_min);
            float.TryParse(lAttr["max"].Value, out m_max);
            double.TryParse(lAttr["scale"].Value, out m_scale);
            double.TryParse(lAttr["offset"].Value, out m_offset);
            m_auto = Utilities.ParseInt(lAttr["auto"].Value, 0) == 1;
            m_reverse = Utilities.ParseInt(lAttr["reverse"].Value, 0) == 1;
            m_visible = Utilities.ParseInt(lAttr["active"].Value, 0) == 1;
            int.TryParse(lAttr["count"].Value, out lc);
            lc = Utilities.ParseInt(lAttr["count"].Value, lc);

            //a pointer to the child list index
            int l_point_ind = 0;
            float l_pos;

            // The stored point colors are 24-bit, so the ramp opacity is put into their top byte.
            int l_opacity = (m_opacity & 0xFF) << 24;
            float l_l = 1.0f / (lc - 1);
            // The blend is sized from the count attribute. The number of "point" children must not
            // exceed it, or the index runs past the arrays.
            m_blend = new ColorBlend(lc);

            if (root.HasChildNodes)
            {
                foreach (XmlNode lNode in root.ChildNodes)
                {
                    if (lNode.Name == "point")
                    {
                        lAttr = lNode.Attributes;
                        // A point without a parsable color reuses the previous color.
                        l_color = Utilities.ParseHex(lAttr["c"].Value, l_color);
                        float.TryParse(lAttr["v"].Value, out l_pos);
                        m_blend.Colors[l_point_ind] = Color.FromArgb(l_opacity | l_color);
                        m_blend.Positions[l_point_ind] = l_pos;
                        l_point_ind++;
                    }
                }
            }
        }

        /// <summary>
        /// Write data to xml file.
        /// </summary>
        /// <param name="fo"></param>
        public void WriteXmlFile(StreamWriter fo)
        {
            // The palette element is split across two WriteLine calls. Its opening tag closes at
            // the end of the second line.
            fo.WriteLine("\t<palette id=\"{0}\" name=\"{1}\" opacity=\"{2}\" color=\"{3:x6}\" count=\"{4}\" desc=\"{1}\" ",
                new object[] { this.m_id, this.m_name, this.m_opacity,
                this.m_color.ToArgb(), this.m_blend.Colors.Length });

            fo.WriteLine("\t\tmin=\"{0}\" max=\"{1}\" scale =\"{2}\" offset=\"{3}\" auto=\"{4}\" reverse=\"{5}\" active=\"{6}\">",
                new object[] { this.m_min, this.m_max, this.m_scale, this.m_offset,
                this.m_auto ? 1 : 0, this.m_reverse ? 1 : 0, this.m_visible ? 1 : 0 });

            for (int i = 0; i < m_blend.Colors.Length; i++)
            {
                // Positions are written with three decimals, so a round trip through XML rounds
                // them, for example 1/3 becomes 0.333.
                fo.WriteLine("\t\t<point c=\"{0:x6}\" v=\"{1:F3}\"/>", this.m_blend.Colors[i].ToArgb(), this.m_blend.Positions[i]);
            }
            fo.WriteLine("\t</palette>");
        }

        #endregion

        #region "Comparable Implementation"

        /// <summary>
        /// Ordering and equality use only the ID, because names need not be unique.
        /// </summary>
        public int CompareTo(ColorRamp obj)
        {
            return this.ID.CompareTo(obj.ID);
        }

        /// <summary>
        /// Compare equality based on Unique ID.
        /// </summary>
        /// <param name="obj">Object to be compared.</param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            if (obj == null || !(obj is ColorRamp))
                return false;

            return this.ID.Equals((obj as ColorRamp).ID);
        }

        public override int GetHashCode()
        {
            return this.ID.GetHashCode();
        }

        /// <summary>
        /// To string, shows color ramp name.
        /// </summary>
        /// <returns>Color ramp name.</returns>
        public override string ToString()
        {
            return m_name;
        }

        #endregion

        #endregion
    }
    #endregion

    /// <summary>
    /// Color ramp generator.
    /// </summary>
    public class JetColorScheme : ColorRamp
    {
        /// <summary>
        /// The built-in schemes use fixed IDs from 4001 upward, and these IDs decide equality
        /// against loaded ramps.
        /// </summary>
        public JetColorScheme() : base(4001, "Jet",
        new int[]  { 0x7F, 0xFF,  0x7FFF, 0xFFFF, 0x7FFF7F, 0xFFFF00, 0xFF7F00, 0xFF0000, 0x7F0000 })
        { }
    }

    /// <summary>
    /// Color ramp generator.
    /// </summary>
    public class PBGYRColorScheme : ColorRamp
    {
        public PBGYRColorScheme() : base( 4002, "PBGYR",                 
        new int[]  { 0x800080, 0x5500AB, 0x2A00D5, 0xFF, 0x0038E1, 0x006FC3, 0x00A6A6, 0x00C46E, 0x00E237, 0x00FF00, 0x55FF00, 0xAAFF00, 0xFFFF00, 0xFFAA00, 0xFF5500, 0xFF0000})
        { }
    }

    /// <summary>
    /// Color ramp generator.
    /// </summary>
    public class ColorMapRainbow : ColorRamp
    {
        public ColorMapRainbow() : base(4003, "Rainbow",
        new int[] { 0x96005A, 0xC8, 0x19FF, 0x98FF, 0x2CFF96, 0x97FF00, 0xFFEA00, 0xFF6F00, 0xFF0000 })
        { }
    }

    /// <summary>
    /// Color ramp generator.
    /// </summary>
    public class ColorMapRainbowSoft : ColorRamp
    {
        public ColorMapRainbowSoft() : base(4004, "Rainbow-Soft",
        new int[] { 0x7D00B3, 0xC700B4, 0xFF0079, 0xFF6C00, 0xDEC200, 0x96FF00, 0x00FF37, 0x00F696, 0x32A7DE, 0x6733EB, 0x7C00BA })
        { }
    }
    /// <summary>
    /// Color ramp generator.
    /// </summary>
    public class ParulaScheme : ColorRamp
    {
        private static int[] g_parula =new int[] {
            0x352A87,0x363093,0x3637A0,0x353DAD,0x3243BA,0x2C4AC7,
            0x2053D4,0x0F5CDD,0x0363E1,0x0268E1,0x046DE0,0x0871DE,
            0x0D75DC,0x1079DA,0x127DD8,0x1481D6,0x1485D4,0x1389D3,
            0x108ED2,0x0C93D2,0x0998D1,0x079CCF,0x06A0CD,0x06A4CA,
            0x06A7C6,0x07A9C2,0x0AACBE,0x0FAEB9,0x15B1B4,0x1DB3AF,
            0x25B5A9,0x2EB7A4,0x38B99E,0x42BB98,0x4DBC92,0x59BD8C,
            0x65BE86,0x71BF80,0x7CBF7B,0x87BF77,0x92BF73,0x9CBF6F,
            0xA5BE6B,0xAEBE67,0xB7BD64,0xC0BC60,0xC8BC5D,0xD1BB59,
            0xD9BA56,0xE1B952,0xE9B94E,0xF1B94A,0xF8BB44,0xFDBE3D,
            0xFFC337,0xFEC832,0xFCCE2E,0xFAD32A,0xF7D826,0xF5DE21,
            0xF5E41D,0xF5EB18,0xF6F313,0xF9FB0E
        };

        /// <summary>
        /// The table entries are spaced evenly over [0,1] by SetColors(int[]).
        /// </summary>
        public ParulaScheme() : base(4005, "Parula",g_parula)
        { }
    }
}
