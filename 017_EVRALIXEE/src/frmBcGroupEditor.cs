using System;
using System.Windows.Forms;
using EVRALIX.EFDC;

namespace EVRALIX.EE
{
    /// <summary>
    /// The settings of a boundary condition group and of one of its cells, for the kinds of group
    /// that have no editor of their own (flow, withdrawal/return, point source). Show Cell asks the
    /// view to show the cell (OnShowCell, with the cell as sender).
    /// </summary>
    public class frmBcGroupEditor : frmFieldEditor
    {
        private readonly object m_cell;

        public event EventHandler OnShowCell;

        /// <summary>True when the editor changed the bathymetry of the cells (it never does).</summary>
        public bool BathymetryModified { get; protected set; }

        /// <summary>True after OK: the settings written back may hold a new group name, so the tree is rebuilt.</summary>
        public bool SeriesTotalOrNameChanged => DialogResult == DialogResult.OK;

        protected frmBcGroupEditor(string title, Form parent, Model model, object group, object cell, bool addBCGrp)
            : base(title + (addBCGrp ? " - New Group" : ""), model, null)
        {
            m_cell = cell;
            AddFields("Group", group, false);
            AddFields("Cell", cell, false);
            if (cell != null)
            {
                var btnShowCell = new Button { Text = "Show Cell", Dock = DockStyle.Left };
                btnShowCell.Click += (s, e) => OnShowCell?.Invoke(m_cell, EventArgs.Empty);
                pnlButtons.Controls.Add(btnShowCell);
            }
        }
    }

    /// <summary>The flow boundary condition group editor.</summary>
    public class frmBcFlow : frmBcGroupEditor
    {
        public frmBcFlow(Form parent, Model model, object group, object cell = null, bool addBCGrp = false)
            : base("Flow Boundary", parent, model, group, cell, addBCGrp)
        {
        }
    }

    /// <summary>The withdrawal/return boundary condition group editor.</summary>
    public class frmBcWR : frmBcGroupEditor
    {
        public frmBcWR(Form parent, Model model, object group, object cell = null, bool addBCGrp = false)
            : base("Withdrawal/Return Boundary", parent, model, group, cell, addBCGrp)
        {
        }
    }

    /// <summary>The point source boundary condition group editor.</summary>
    public class frmBC_PointSource : frmBcGroupEditor
    {
        public frmBC_PointSource(Form parent, Model model, object group, object cell = null, bool addBCGrp = false)
            : base("Point Source Boundary", parent, model, group, cell, addBCGrp)
        {
        }
    }
}
