/*
 * Holds one MHK device type's widths, offsets, coefficients and cut-in/cut-out velocities as
 * public fields, with defaults for CTMHK, CDSUP and VMaxCut; the power-curve arrays start unset.
 */
namespace EVRALIX.EFDC
{
    public class MHKDevice
    {
        public MHKDevice() { }

        public string ID;

        public float WIDTHMHK;
        public float WIDTHSUP;
        public float BOFFMHK;
        public float BOFFSUP;
        public float TOFFMHK;
        public float TOFFSUP;
        public float CTMHK = 0.8f;
        public float CDSUP = 1.2f;
        public float VMinCut;
        public float VMaxCut = 2.7f;
        public float DenMHK;

        public int NPWRCRV;
        public float[] VPWRCRV;
        public float[] PPWRCRV;

    }
}
