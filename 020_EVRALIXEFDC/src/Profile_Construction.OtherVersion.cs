/*
 * Holds the indices, coordinates and values of one profile point, with a static helper that copies
 * all of them from one existing instance into another.
 */
using System;
using static EVRALIX.Common.Constants;
using EVRALIX.EFDC;

namespace EVRALIX.EFDC
{
    public class Profile_Construction
    {
        public Int32 L;

        public Int32 i;

        public Int32 j;

        public Int32 k;

        public double x = 0.0;

        public double y = 0.0;

        public float rm;

        public float yVal = 0.0f;

        /// <summary>
        /// Writes into an existing output object instead of creating one, so both arguments must be
        /// non-null.
        /// </summary>
        public static void AssignProfCons(Profile_Construction tProfConsIn, Profile_Construction tProfConsOut)
        {
            tProfConsOut.L = tProfConsIn.L;
            tProfConsOut.i = tProfConsIn.i;
            tProfConsOut.j = tProfConsIn.j;
            tProfConsOut.k = tProfConsIn.k;
            tProfConsOut.x = tProfConsIn.x;
            tProfConsOut.y = tProfConsIn.y;
            tProfConsOut.rm = tProfConsIn.rm;
            tProfConsOut.yVal = tProfConsIn.yVal;
        }
    }

}
