using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace EVRALIX.Common.Graphics.Controls
{
    /// <summary>
    /// Base of the drop-down editors (ColorBox): the anchor is the part that stays on the form;
    /// DockSide names the side the editor's drop-down opens on.
    /// </summary>
    public class DropDownControl : UserControl
    {
        public enum DockSideStyle
        {
            Left,
            Bottom,
            Auto
        }

        private Size m_anchorSize = new Size(121, 21);

        public DropDownControl()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.OptimizedDoubleBuffer, true);
        }

        /// <summary>
        /// Size of the anchor, which is the size of the control while the drop-down is closed.
        /// </summary>
        public Size AnchorSize
        {
            get { return m_anchorSize; }
            set
            {
                m_anchorSize = value;
                Size = value;
            }
        }

        [DefaultValue(DockSideStyle.Left)]
        public DockSideStyle DockSide { get; set; } = DockSideStyle.Left;
    }
}
