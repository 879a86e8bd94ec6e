/*
 * Records one selection hit: its object type and layer, a chain of up to three objects with
 * matching indices, and an optional fractional position and X/Y point. The chain runs from the
 * outermost object (grant, then parent) down to the object itself. Level reports the chain depth,
 * and Reduce moves the selection one step outward by dropping the innermost object. IsCloseTo
 * tests the stored point against another point within a tolerance.
 */
using EVRALIX.Common.Geometry;
using EVRALIX.Common.ViewLayers;
using System;

namespace EVRALIX.Common.SystemHelpers
{
    public class SelectedObject
    {
        public ObjectType Type;
        public Layer Layer;
        /// <summary>
        /// Objects[i] and Indices[i] always go together. Every constructor fills them outermost
        /// first, and Reduce trims both arrays together.
        /// </summary>
        public object[] Objects;
        public int[] Indices;

        public double Fraction;
        /// <summary>
        /// X and Y default to NaN, and every comparison with NaN is false. So IsCloseTo returns
        /// false unless a point was supplied.
        /// </summary>
        public double X, Y;

        public int Level
        {
            get
            {
                // The constructors always set 1 to 3 entries, so 0 appears only if Objects is
                // later assigned null.
                if (Objects == null)
                    return 0;
                return Objects.Length;
            }
        }

        public SelectedObject(ObjectType type, Layer layer, object obj, int idx, double fraction = 0.0, double x = double.NaN, double y = double.NaN)
        {
            this.Type = type; this.Layer = layer;
            this.Objects = new object[1];
            this.Indices = new int[1];
            Objects[0] = obj;
            Indices[0] = idx;
            this.Fraction = fraction;
            this.X = x;
            this.Y = y;
        }

        public SelectedObject(ObjectType type, Layer layer, object parent, int parentIdx, object obj, int objIdx, double fraction = 0.0, double x = double.NaN, double y = double.NaN)
        {
            this.Type = type;
            this.Layer = layer;
            this.Objects = new object[2];
            this.Indices = new int[2];
            Objects[0] = parent;
            Objects[1] = obj;
            Indices[0] = parentIdx;
            Indices[1] = objIdx;
            this.Fraction = fraction;
            this.X = x;
            this.Y = y;
        }

        public SelectedObject(ObjectType type, Layer layer, object grant, int grantIdx, object parent, int parentIdx, object obj, int objIdx, double fraction = 0.0, double x = double.NaN, double y = double.NaN)
        {
            this.Type = type; this.Layer = layer;
            this.Objects = new object[3];
            this.Indices = new int[3];
            Objects[0] = grant;
            Objects[1] = parent;
            Objects[2] = obj;
            Indices[0] = grantIdx;
            Indices[1] = parentIdx;
            Indices[2] = objIdx;
            this.Fraction = fraction;
            this.X = x;
            this.Y = y;
        }

        /// <summary>
        /// Keeps the first n-1 entries. For example, Level 3 becomes 2, with grant and parent left.
        /// A single-entry chain is left as is, so Reduce never drops Level below 1.
        /// </summary>
        public void Reduce()
        {
            int n = Objects.Length;
            if (n>1)
            {
                n--;
                object[] objs = new object[n];
                int[] idxs = new int[n];

                Array.Copy(Objects, objs, n);
                Array.Copy(Indices, idxs, n);
                Objects = objs;
                Indices = idxs;
            }
        }

        /// <summary>
        /// A square test, not a circle: each axis must lie within tol, and the bounds are
        /// inclusive.
        /// </summary>
        public bool IsCloseTo(Point3D pt, float tol)
        { return Math.Abs(pt.X - X) <= tol && Math.Abs(pt.Y - Y) <= tol; }

    }
}
