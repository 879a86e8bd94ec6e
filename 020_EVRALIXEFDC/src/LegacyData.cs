/*
 * Declares a field-only container of integer counts and integer or double arrays, with no
 * constructor, methods or validation.
 */
namespace EVRALIX.EFDC
{
    // Legacy columns that the output parser still fills.
    public class LegacyData
    {
        public int ISBEDTEMI;

        public int NLWSEDA;
        public int ISUVDA;
        public int NLUVDA;

        public int NUVSER;
        /// <summary>
        /// No array is allocated here, so each stays null until assigned, and nothing checks an
        /// array's length against any of the integer fields.
        /// </summary>
        public int[] IWSEDA;
        public int[] JWSEDA;
        public int[] NWSESERA;
        public double[] TSWSEA;

        public int[] IUVDA;
        public int[] JUVDA;
        public int[] NUVSERA;
        public double[] TSUVDA;
        public double[] FSUVDA;
        public int[] IWUVDA;
        public int[] IRUVDA;
        public double[] RRUVDA;

        //boundary segment related
        public int NPBS;
        public int NPBW;
        public int NPBE;
        public int NPBN;

        //flow inflow and control
        public int NQSIJ;
        public int NQJPIJ;
        public int NQCTL;
        public int NQWR;
    }
}
