/*
 * Holds one sediment bed layer's physical properties and its per-class mass fractions, which start
 * evenly spread and can be summed or zeroed.
 */
using EVRALIX.Common;
using EVRALIX.EFDC.BoundaryConditions;
using System.Runtime.CompilerServices;
using EVRALIX.Common.SystemHelpers;

namespace EVRALIX.EFDC
{
    /// <summary>
    /// CLASS INFORMATION
    /// </summary>
    public class BedLayer
    {
        public float VoidRatio;
        public float[] MassFrac;

        public float Thickness = 0.5f;

        public float DryDensity = 530f;

        public float WetDensity = 1330f;
        public float Porosity = 0.8f;

        public BedLayer(int NSXD)
        {
            // Assign receives the size NSXD and the even share 1/NSXD; with NSXD = 4 that share is
            // 0.25, and four such entries make TotalMass 1.
            MassFrac = ArrayResize.Assign(NSXD, 1f / (float)NSXD);
        }

        public float TotalMass
        {
            get
            {
                float num = 0f;
                for (int i = 0; i < MassFrac.Length; i++)
                {
                    num += MassFrac[i];
                }
                return num;
            }
        }

        public void ResizeArrays(int NSXD)
        {
            MassFrac = ArrayResize.Assign(NSXD, 1f / (float)NSXD);
        }

        public void Clear()
        {
            // Everything except DryDensity is zeroed here, and clearing MassFrac makes TotalMass
            // read 0 afterward.
            Thickness = 0f;
            WetDensity = 0f;
            Porosity = 0f;
            VoidRatio = 0f;
            System.Array.Clear((System.Array)MassFrac, 0, MassFrac.Length);
        }
    }
}
