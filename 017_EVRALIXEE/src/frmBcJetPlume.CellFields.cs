/*
 * Groups six TextBox references into one private nested object that only frmBcJetPlume code can
 * reach.
 */
using System.Windows.Forms;

namespace EVRALIX.EE
{
    public partial class frmBcJetPlume : frmBase
    {
        private class CellFields
        {
            /// <summary>
            /// Each field stays null until form code assigns a control to it.
            /// </summary>
            public TextBox L;
            public TextBox Col;
            public TextBox Row;
            public TextBox K;
            public TextBox Depth;
            public TextBox Bottom;
        }
    }
}
