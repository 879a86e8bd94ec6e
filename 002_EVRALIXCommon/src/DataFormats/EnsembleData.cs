/*
 * Holds the values of one ensemble as a mutable set of public fields with no methods, so the code
 * that fills an instance decides the units and meaning of each field. Only BTVel and BeamDepth are
 * allocated here, each with four entries. The profile arrays from Depth to Discharge, and
 * Backscatter, start null and must be created by whoever populates the object. NumBins is not tied
 * to their lengths.
 */
using OpenTK.Mathematics;
using System.Collections.Concurrent;

namespace EVRALIX.Common.DataFormats
{
    public class EnsembleData
    {
        public DateTime Time;
        public int EnsNum;
        public int NumEns;

        public float Pitch;
        public float Roll;
        public float Heading;
        public float Temp;
        public float DepthSounder;
        public float Altitude;
        public float DAltitude;
        public float HDOP;
        
        /// <summary>
        /// These two arrays are allocated with four entries when the object is constructed, unlike
        /// the arrays further down.
        /// </summary>
        public float[] BTVel = new float[4];
        public float[] BeamDepth = new float[4];

        public float Length;
        public float Duration;
        public float DistNorth;
        public float DistEast;
        public float Width;

        public double Latitude;
        public double Longitude;

        public float VelEast;
        public float VelNorth;

        public float Distance;
        public float MeasuredQ;
        public float TopQ;
        public float BottomQ;
        public float TotalQ;
        public float StartQ;
        public float StartDist;
        public float EndQ;
        public float EndDist;
        public float StartDepth;
        public float EndDepth;

        /// <summary>
        /// These stay null until assigned, so reading one from a fresh instance throws
        /// NullReferenceException.
        /// </summary>
        public float[] Depth;
        public float[] Mag;
        public float[] Dir;
        public float[] East;
        public float[] North;
        public float[] Up;
        public float[] Err;
        public float[,] Backscatter;
        public float[] PctGood;
        public float[] Discharge;

        public int NumBins;
        public string MeasUnits;
        public string VelRef;
        public string IntUnits;
        public float IntFactor;
        public float AbsorpFactor;
        public double X;
        public double Y;

        public int Count;

        public float MeanEast;
        public float MeanNorth;
    }
}
