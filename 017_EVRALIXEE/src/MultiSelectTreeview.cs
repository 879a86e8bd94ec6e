/*
 * Keeps its own list of selected tree nodes and shows them with highlight colors, apart from the
 * TreeView's built-in single selection. A left click on a node picks one of three ways to change
 * that list, by modifier key: Ctrl toggles the node, Shift rebuilds the list from the visible
 * range, and a plain click replaces the list with the node. Every path updates the node colors and
 * the anchor that Shift clicks measure from.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace EVRALIX.EE
{
    /// <summary>
    /// Tree view in which several nodes can be selected: a click selects the node alone,
    /// Ctrl+click adds or removes it, Shift+click selects the visible nodes from the last one
    /// clicked. Selected nodes are shown highlighted; setting SelectedNodes to null clears them.
    /// </summary>
    public class MultiSelectTreeview : TreeView
    {
        /// <summary>
        /// Never null: the setter swaps a null value for an empty list.
        /// </summary>
        private List<TreeNode> m_selected = new List<TreeNode>();
        /// <summary>
        /// Endpoint for Shift ranges; null until a plain or Ctrl click, so a Shift click before
        /// then falls through to a plain click.
        /// </summary>
        private TreeNode m_anchor;

        public MultiSelectTreeview()
        {
            HideSelection = true;
        }

        public List<TreeNode> SelectedNodes
        {
            get { return m_selected; }
            set
            {
                // Old nodes are unmarked before the swap so that nodes absent from the new list
                // lose their highlight.
                foreach (TreeNode n in m_selected) Mark(n, false);
                m_selected = value ?? new List<TreeNode>();
                foreach (TreeNode n in m_selected) Mark(n, true);
                m_anchor = null;
            }
        }

        protected override void OnNodeMouseClick(TreeNodeMouseClickEventArgs e)
        {
            base.OnNodeMouseClick(e);
            if (e.Button != MouseButtons.Left || e.Node == null) return;
            TreeNode node = e.Node;
            if ((ModifierKeys & Keys.Control) != 0)
            {
                // Remove returns true only if the node was already selected, which turns one call
                // into the toggle test.
                if (m_selected.Remove(node)) Mark(node, false);
                else { m_selected.Add(node); Mark(node, true); }
                m_anchor = node;
            }
            else if ((ModifierKeys & Keys.Shift) != 0 && m_anchor != null)
            {
                // Walks visible nodes top-down; the first endpoint met opens the range and the
                // second closes it. Example: visible A,B,C,D, anchor B, click D gives B,C,D.
                List<TreeNode> range = new List<TreeNode>();
                bool inside = false;
                for (TreeNode n = Nodes.Count > 0 ? Nodes[0] : null; n != null; n = n.NextVisibleNode)
                {
                    bool end = n == m_anchor || n == node;
                    if (end || inside) range.Add(n);
                    // When anchor and clicked node are the same, the range stops at that one node.
                    if (end && (inside || m_anchor == node)) break;
                    if (end) inside = true;
                }
                // The setter clears the anchor, so it is saved and restored to let further Shift
                // clicks extend from the same node.
                TreeNode anchor = m_anchor;
                SelectedNodes = range;
                m_anchor = anchor;
            }
            else
            {
                SelectedNodes = new List<TreeNode> { node };
                m_anchor = node;
            }
        }

        private void Mark(TreeNode node, bool selected)
        {
            // Unselecting applies the tree's own colors, so any color set earlier on that node is
            // lost.
            node.BackColor = selected ? SystemColors.Highlight : BackColor;
            node.ForeColor = selected ? SystemColors.HighlightText : ForeColor;
        }
    }
}
