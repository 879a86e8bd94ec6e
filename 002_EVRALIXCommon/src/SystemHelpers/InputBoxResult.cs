using System.Windows.Forms;

namespace EVRALIX.Common.SystemHelpers
{
    /// <summary>
    /// The structure that will be returned to the user with the text 
    /// and return code that was retrieved from the dialog.
    /// </summary>
    public class InputBoxResult
    {
        /// <summary>
        /// The dialog return code.
        /// </summary>
        public DialogResult ReturnCode;
        /// <summary>
        /// The text that the user entered.
        /// </summary>
        public string Text;
    }
}
