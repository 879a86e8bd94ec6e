/*
 * Six identical predicates on frmToxicInput return true for every index except iTox, without
 * reading source.
 */
using EFDC;
using System.Windows.Forms;

namespace EVRALIX
{
    public partial class frmToxicInput : frmBase
    {
        /// <summary>
        /// With iTox at 2, index 2 gives false and indices 0, 1 or 3 give true.
        /// </summary>
        bool IsOtherToxic1(float[][] source, int index) => index != iTox;
        bool IsOtherToxic2(float[][] source, int index) => index != iTox;
        bool IsOtherToxic3(float[][] source, int index) => index != iTox;
        bool IsOtherToxic4(float[][] source, int index) => index != iTox;
        bool IsOtherToxic5(float[][] source, int index) => index != iTox;
        bool IsOtherToxic6(float[][] source, int index) => index != iTox;
    }
}
