namespace EVRALIX.EFDC
{
    /// <summary>
    /// Contains information needed to run mass source as a profile
    /// </summary>
    public class Profile_Construction
    {
        public int L;           // CK26 -> Col 2 (L Index)
        public int FlowSeriesIdx;  // CK26 -> Col 22
        public int WQSeriesIdx; // CK26 -> Col 32

        public int nseries = 0;    //count of potential times series

        /// <summary>
        /// Only L and the two series indices are copied. nseries in the output stays unchanged, and
        /// both arguments must be non-null.
        /// </summary>
        public static void AssignProfCons(Profile_Construction tProfConsIn, Profile_Construction tProfConsOut)
        {
            tProfConsOut.L = tProfConsIn.L;       //Col 2 CK26LDUpStr
            tProfConsOut.FlowSeriesIdx = tProfConsIn.FlowSeriesIdx;//Col 22 CK26WCQSER
            tProfConsOut.WQSeriesIdx = tProfConsIn.WQSeriesIdx; //Col32 CK26WCHQSER
        }
    }
}
