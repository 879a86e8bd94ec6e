/*
 * Holds one bed layer's grain-size distribution as SamplePoint pairs of diameter and percent
 * passing, and interpolates along it in log-diameter space. GrainSize maps a passing value to a
 * diameter, and GrainSizeFraction maps a diameter back to a passing value. Both scan Data in list
 * order, so SortSize is meant to run first to put the points in ascending diameter order. Two
 * samples compare equal and hash alike whenever their IDs match, whatever their data.
 */
using System;
using System.Collections.Generic;

namespace EVRALIX
{
    [Serializable]
    public class SamplePoint : IComparable<SamplePoint>, IComparer<SamplePoint>
    {
        public float Diameter { get; set; }
        public float Passing { get; set; }

        public SamplePoint() { }
        public SamplePoint(float size, float pct)
        {
            Diameter = size;
            Passing = pct;
        }

        /// <summary>
        /// Orders by Diameter, treating equal diameters as 0, for callers that pass this object as
        /// an IComparer.
        /// </summary>
        public int Compare(SamplePoint a, SamplePoint b)
        {
            if (a.Diameter < b.Diameter)
                return -1;
            else if (a.Diameter > b.Diameter)
                return 1;
            else
                return 0;
        }

        /// <summary>
        /// List.Sort() with no arguments uses this method, so SortSize orders points by ascending
        /// Diameter.
        /// </summary>
        public int CompareTo(SamplePoint other)
        {
            return (this.Diameter.CompareTo(other.Diameter));
        }

    }


    [Serializable]
    public class BedSample
    {
        #region Variables
        public int ID;
        public float Level;
        public float Thickness;
        public float BulkDen;
        public float D50;
        public float Porosity = 0.4f;
        public float SpecGrav = 2.65f;

        public List<SamplePoint> Data = new List<SamplePoint>();
        #endregion

        #region Constuctors and Destructors
        public BedSample(int id)
        {
            ID = id;
        }
        #endregion

        #region Properties
        public int Count
        {
            get { return Data.Count; }
        }
        #endregion

        #region Methods
        public void SortSize()
        {
            Data.Sort();
        }

        public override bool Equals(object obj)
        {
            if (obj == null || !(obj is BedSample)) return false;

            return (this.ID.Equals((obj as BedSample).ID));
        }

        public override int GetHashCode()
        {
            return this.ID.GetHashCode();
        }

        public override string ToString()
        {
            return string.Format("Layer {0}", ID);
        }
        #endregion

        #region Static Methods
        public float GrainSize(float pctFiner)
        {
            return GrainSize(Data, pctFiner);
        }
        public float GrainSizeFraction(float size)
        {
            return GrainSizeFraction(Data, size);
        }

        /// <summary>
        /// Takes the first point whose Passing exceeds pctFiner and interpolates linearly in log
        /// diameter from the point before it. With points (1, 20) and (4, 60) and pctFiner 40,
        /// size0 = 1, pos0 = 20 and the result is exp(ln 4 × 20/40) = 2. When the first point
        /// already exceeds pctFiner, its own diameter is returned.
        /// </summary>
        public static float GrainSize(List<SamplePoint> data, float pctFiner)
        {
            float diam, pos = 0, size0 = 0, pos0 = 0, rtNaN = -999;
            
            for (int i = 0; i < data.Count; i++)
            {
                if (data[i].Passing > pctFiner)
                {
                    diam = data[i].Diameter;
                    pos = data[i].Passing;

                    if (i == 0)
                    {
                        size0 = diam;
                        pos0 = 0.0F;
                    }

                    return (float)Math.Exp(Math.Log(size0) + (Math.Log(diam) - Math.Log(size0)) * ((pctFiner - pos0) / (pos - pos0)));
                }
                size0 = data[i].Diameter;
                pos0 = data[i].Passing;
            }

            // rtNaN is still -999 here, so this returns the last diameter when no point exceeds
            // pctFiner, and -999 only for an empty list.
            if (rtNaN == -999 && data.Count > 0)
                rtNaN = data[data.Count - 1].Diameter;
            
            return rtNaN;
        }

        /// <summary>
        /// Returns the passing value at the given diameter, interpolated linearly in log diameter.
        /// With points (1, 20) and (4, 60) and size 2, the result is 20 + 40 / ln 4 × ln 2 = 40.
        /// </summary>
        public static float GrainSizeFraction(List<SamplePoint> data, float size)
        {
            double fraction = 0;
            float s1, s2, a, b;
            if (data == null || data.Count == 0)
            {
                return 0;
            }
            // A diameter below the smallest point gives 0.
            if (size < data[0].Diameter)
            {
                return (float)fraction;
            }

            for (int i = 0; i < data.Count; i++)
            {
                if (size < data[i].Diameter)
                {
                    a = (i == 0) ? 0.0F : data[i - 1].Passing;
                    s1 = (i == 0) ? data[0].Diameter : data[i - 1].Diameter;
                    b = data[i].Passing;
                    s2 = data[i].Diameter;

                    // Two equal diameters, or a size of zero, would divide by zero or take log 0,
                    // so the loop exits with fraction left at 0.
                    if (Math.Log(s2) - Math.Log(s1) == 0.0F || size == 0.0F)
                        break;
                    fraction = a + (b - a) / (Math.Log(s2) - Math.Log(s1)) * (Math.Log(size) - Math.Log(s1));
                    break;
                }
                // Only reached when size is not below any diameter, meaning at or past the last
                // point, and it yields 1.0.
                if (i == data.Count - 1)
                    fraction= 1.0F;
            }


            return (float)fraction;
        }

        #endregion
    }
}
