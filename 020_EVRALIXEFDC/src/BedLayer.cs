/*
 * Describes one sediment bed layer: its thickness, dry and wet bulk density, porosity, void ratio
 * and one mass fraction per sediment class, with the class count NSXD setting the length of the
 * fraction array.
 */
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Data.InputDataModels;
using System;

namespace EVRALIX.EFDC
{
    public class BedLayer
    {
        public float Thickness = 0.5f;  // 	Z94 	Thickness [m]
        public float DryDensity = 530f;  // 	ROLA	Dry Bulk Density[kg/m3]
        public float WetDensity = 1330f;  // 	1. RHOA	Wet Bulk Density[kg/m3]

        public float Porosity = 0.8f;

        public float VoidRatio;
        public float[] MassFrac;

        public BedLayer(int NSXD)
        {
            // Every class is given the value 1/NSXD, so with NSXD 4 each fraction is 0.25 and
            // TotalMass returns 1.
            MassFrac = ArrayResize.Assign(NSXD, 1f/NSXD);
        }
        public float TotalMass 
        {
            get
            {
                float totalMass = 0;
                for (int i = 0; i < MassFrac.Length; i++)
                {
                    totalMass += MassFrac[i];
                }
                return totalMass;
            }
        }

        public void ResizeArrays(int NSXD)
        {
            MassFrac = ArrayResize.Assign(NSXD, 1f / NSXD);
        }
        /// <summary>
        /// Zeroes thickness, wet density, porosity, void ratio and every mass fraction, so
        /// TotalMass returns 0 afterwards.
        /// </summary>
        public void Clear()
        {
            Thickness = 0;
            WetDensity = 0;
            Porosity = 0;
            VoidRatio = 0;
            Array.Clear(MassFrac, 0, MassFrac.Length);
        }

    }

}
