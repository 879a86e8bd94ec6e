/*
 * Holds a per-axis scale and shift and maps points as screen = scale*world + shift, with
 * SceenToWorld applying the inverse. Compute sets both parts to fit a bounds box into a viewport.
 * The Offset overloads change only the shift.
 */
using EVRALIX.Common.Geometry;
using System;

namespace EVRALIX
{
	public class Transform
    {
        /// <summary>
        /// Entries 0 to 2 are the X, Y, Z scale and entries 3 to 5 the shift. The default is the
        /// identity mapping.
        /// </summary>
        private double[] array = { 1, 1, 1, 0, 0, 0 };

        public Point3D Scale
        {
            get
            {
                return new Point3D(array[0], array[1], array[2]);
            }
            set
            {
                array[0] = value.X;
                array[1] = value.Y;
                array[2] = value.Z;
            }
        }

        public Point3D Shift
        {
            get
            {
                return new Point3D(array[3], array[4], array[5]);
            }
            set
            {
                array[3] = value.X;
                array[4] = value.Y;
                array[5] = value.Z;
            }
        }

        public void Offset(Point3D delta)
        {
            array[3] += delta.X;
            array[4] += delta.Y;
            array[5] += delta.Z;
        }

        public void Offset(double[] delta)
        {
            array[3] += delta[0];
            array[4] += delta[1];
            array[5] += delta[2];
        }


        public void Offset(double dx, double dy, double dz)
        {
            array[3] += dx;
            array[4] += dy;
            array[5] += dz;
        }

        /// <summary>
        /// Uses one scale for X and Y, the smaller of the two fit ratios, so the box fits without
        /// distortion, and places its centre at the viewport centre. A 200 by 100 box centred at
        /// (100,50) in a 400 by 400 viewport gives scale 2 and shift (0,100), so the centre maps to
        /// (200,200).
        /// </summary>
        public void Compute(Bounds bound, double width, double height)
        {
            double v = Math.Min(width / bound.SizeX, height / bound.SizeY);
            Point3D pt = bound.Center;
            array[0] = v;
            array[1] = v;
            array[2] = 1.0;
            array[3] = width * 0.5 - v * pt.X;
            array[4] = height * 0.5 - v * pt.Y;
            array[5] = 0;
        }

        public double[] WorldToSceen(Point3D pt)
        {
            double[] sceenpt = new double[3];
            sceenpt[0] = array[0] * pt.X + array[3];
            sceenpt[1] = array[1] * pt.Y + array[4];
            sceenpt[2] = array[2] * pt.Z + array[5];
            return sceenpt;
        }
        /// <summary>
        /// Components missing from a shorter input stay 0 in the result, and components beyond the
        /// third are ignored.
        /// </summary>
        public double[] WorldToSceen(double[] pt)
        {
            double[] sceenpt = new double[3];
            if (pt.Length > 0)
            {
                sceenpt[0] = array[0] * pt[0] + array[3];
                if (pt.Length > 1)
                {
                    sceenpt[1] = array[1] * pt[1] + array[4];
                    if (pt.Length > 2)
                        sceenpt[2] = array[2] * pt[2] + array[5];
                }
            }
            return sceenpt;
        }

        public double[] SceenToWorld(Point3D pt)
        {
            double[] wpt = new double[3];
            wpt[0] = (pt.X - array[3]) / array[0];
            wpt[1] = (pt.Y - array[4]) / array[1];
            wpt[2] = (pt.Z - array[5]) / array[2];
            return wpt;
        }
    }
}
