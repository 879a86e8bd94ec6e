/*
 * Holds one key-press handler shared by this form.
 */
using System.Windows.Forms;

namespace EVRALIX.EE
{
    public partial class frmExtractTS : frmBase
    {
        /// <summary>
        /// Created once statically, so every instance reuses this delegate.
        /// </summary>
        private static KeyPressEventHandler NumericCheckHandler = new KeyPressEventHandler(NumericCheck);

    }
}
