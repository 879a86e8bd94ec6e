/*
 * Holds a bed-sediment sample as a list of grain-size points, each a diameter with a fraction
 * passing, and converts between grain size and fraction finer by interpolating in log diameter.
 * SamplePoint orders points by diameter, so SortSize puts Data in ascending order, which both
 * interpolators need because they scan upward from the first point. Two BedSample objects are
 * equal, and hash alike, when their IDs match, whatever their data.
 */
using System;
using System.Collections.Generic;
using EVRALIX.Common.Geometry;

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

        /* Required by IComparer<SamplePoint> */
        public int Compare(SamplePoint a, SamplePoint b)
        {
            // Orders by diameter alone, so points of equal diameter compare equal whatever their
            // Passing values.
            if (a.Diameter < b.Diameter)
                return -1;
            else if (a.Diameter > b.Diameter)
                return 1;

            return 0;
        }

        public int CompareTo(SamplePoint other)
        {
            return this.Diameter.CompareTo(other.Diameter);
        }
    }
    
    /*-----------------------------------------------------------------------------------*/

    [Serializable]
    public class BedSample
    {
        public int ID;
        public float Level, Thickness, BulkDen, D50;
        public float Porosity = 0.4f;
        public float SpecGrav = 2.65f;
        public List<SamplePoint> Data = new List<SamplePoint>();

        public BedSample(int id)
        {
            ID = id;
        }

        public int Count
        {
            get { return Data.Count; }
        }

        /// <summary>
        /// List.Sort uses CompareTo here, giving ascending diameter; call it after adding points
        /// out of order and before interpolating.
        /// </summary>
        public void SortSize()
        {
            Data.Sort();
        }

        public override bool Equals(object obj)
        {
            if (obj == null || (!(obj is BedSample)))
                return false;

            return ID.Equals((obj as BedSample).ID);
        }

        public override int GetHashCode()
        {
            return ID.GetHashCode();
        }

        public override string ToString()
        {
            return string.Format("Layer {0}", ID);
        }

        public float GrainSize(float pctFiner)
        {
            return GrainSize(Data, pctFiner);
        }

        public float GrainSizeFraction( float size )
        {
            return GrainSizeFraction( Data, size );
        }

        /// <summary>
        /// Finds the first point whose Passing exceeds pctFiner and interpolates from the previous
        /// point in log diameter; for the first point the lower bound is itself, so its own
        /// diameter is returned. Example: (0.1, 0.2) and (1.0, 0.6) with pctFiner 0.4 give exp(ln
        /// 0.1 + ln 10 × 0.5) ≈ 0.316. With no point above pctFiner it returns the last diameter,
        /// and with no points -999.
        /// </summary>
        public static float GrainSize(List<SamplePoint> data, float pctFiner)
        {
            float d1 = 0;
            float w1 = 0;
            float d, w;
            float d50 = -999;

            for (int i = 0; i < data.Count; i++)
            {
                if (data[i].Passing > pctFiner)
                {
                    d = data[i].Diameter;
                    w = data[i].Passing;
                    if (i == 0)
                    {
                        d1 = d;
                        w1 = 0;
                    }
                    return (float)(Math.Exp(Math.Log(d1) + (Math.Log(d) - Math.Log(d1)) * ((pctFiner - w1) / (w - w1))));
                }

                d1 = data[i].Diameter;
                w1 = data[i].Passing;
            }

            if (d50 == -999 && data.Count > 0)
                d50 = data[data.Count - 1].Diameter;

            return d50;
        }


        /* interpolation */
        /* computes particle fraction finer than the given size */
        public static float GrainSizeFraction( List<SamplePoint> data, float size )
        {
            double pct = 0.0;
            double val = size;

            if( data == null || data.Count == 0 )
                return 0.0f;

            // Sizes below the first diameter keep pct at 0; sizes at or past the last diameter
            // give 1. Between, it inverts GrainSize: size 0.316 between (0.1, 0.2) and (1.0, 0.6)
            // gives 0.2 + 0.4 × 0.5 = 0.4.
            if(size >= data[0].Diameter)
            {
                float wc, wp, dc, dp;
                for( int i = 0; i < data.Count; i++ )
                {
                    if ( size < data[i].Diameter )
                    {
                        wp = ( i == 0 ) ? 0.0f : data[ i - 1 ].Passing;
                        dp = ( i == 0 ) ? data[ 0 ].Diameter : data[ i - 1 ].Diameter;
                        wc = data[ i ].Passing;
                        dc = data[ i ].Diameter;
                        // Equal neighbouring diameters or a zero size end the scan with pct still
                        // 0, avoiding a division by zero or the log of zero.
                        if ( ( Math.Log( dc ) - Math.Log ( dp ) ) == 0 || size == 0 )
                            break;
                        pct = wp + ( wc - wp ) / ( Math.Log( dc ) - Math.Log( dp ) ) * ( Math.Log( val ) - Math.Log( dp ) );

                        break;
                    }
                    if ( i == data.Count - 1 )
                        pct = 1;
                }
            }
            return (float)pct;
        }
    }
}
