/*
 * Shared key-press handler wrapping NumericCheck, created once for the whole class.
 */
using System.Windows.Forms;

namespace EVRALIX.EE
{
    public partial class frmLProfile : frmBase
    {
        private static System.Windows.Forms.KeyPressEventHandler NumericCheckHandler = new System.Windows.Forms.KeyPressEventHandler(NumericCheck);
    }
}
