/*
 * Builds the layer's right-click menu with properties, zoom, two export commands, edit and remove,
 * each wired to its handler, and keeps it in m_menu.
 */
using System.Windows.Forms;

namespace EVRALIX.EFDC
{
    public partial class LPTLayer
    {
        public override ContextMenuStrip InitContexMenu()
        {
            m_menu = new System.Windows.Forms.ContextMenuStrip();
            m_menu.Items.Add(new System.Windows.Forms.ToolStripMenuItem("Properties ...", null, this.ChangePropertiesClick));
            // Zoom to Layer is left out of 3D views.
            if (!m_isView3D) m_menu.Items.Add(new System.Windows.Forms.ToolStripMenuItem("Zoom to Layer", null, this.ViewExtentClick));
            m_menu.Items.Add(new System.Windows.Forms.ToolStripMenuItem("Export to ...", null, ExportDataClick));
            m_menu.Items.Add(new System.Windows.Forms.ToolStripMenuItem("Export All Drifters to ...", null, ExportAllDriftersClick));
            m_menu.Items.Add(new System.Windows.Forms.ToolStripMenuItem("Edit ...", null, this.ModifyDataClick));
            m_menu.Items.Add(new System.Windows.Forms.ToolStripMenuItem("Remove", null, this.RemoveLayerClick));
            return m_menu;
        }
    }
}
