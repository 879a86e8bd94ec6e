using System.Windows.Forms;

namespace EVRALIX.Common
{
    /// <summary>
    /// Base form of the program's dialogs and views. The dialogs use only what Form gives them.
    /// </summary>
    public class frmBase : Form
    {
    }
}
