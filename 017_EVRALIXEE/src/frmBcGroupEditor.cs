using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using EVRALIX.EFDC;
using EVRALIX.EFDC.BoundaryConditions;

namespace EVRALIX.EE
{
    /// <summary>
    /// The settings of a boundary condition group and its cells, for the kinds of group that have
    /// no editor of their own (flow, withdrawal/return, point source). The point source and
    /// withdrawal/return editors list the group's cells (as frmBcOpen's cell list: a row a cell,
    /// new rows add cells, deleted rows remove them), their indices and settings as the group's
    /// options keep them in efdcplus.jnp. Show Cell asks the view to show the grid cell of the
    /// selected row (OnShowCell, with the grid cell as sender, as frmBcOpen sends it).
    /// </summary>
    public class frmBcGroupEditor : frmFieldEditor
    {
        private readonly object m_cell;
        private DataGridView m_cells;

        public event EventHandler OnShowCell;

        /// <summary>True when the editor changed the bathymetry of the cells (it never does).</summary>
        public bool BathymetryModified { get; protected set; }

        /// <summary>True after OK: the settings written back may hold a new group name, so the tree is rebuilt.</summary>
        public bool SeriesTotalOrNameChanged => DialogResult == DialogResult.OK;

        protected frmBcGroupEditor(string title, Form parent, Model model, object group, object cell, bool addBCGrp)
            : base(title + (addBCGrp ? " - New Group" : ""), model, null)
        {
            m_cell = cell;
            var btnShowCell = new Button { Name = "btnShowCell", Text = "Show Cell", Dock = DockStyle.Left };
            btnShowCell.Click += (s, e) => OnShowCell?.Invoke(SelectedCell() ?? m_cell, EventArgs.Empty);
            pnlButtons.Controls.Add(btnShowCell);
        }

        /// <summary>The group's cells, I and J first; the row of the cell the editor was opened on is selected.</summary>
        protected void AddCells(string[] columns, IEnumerable<object[]> rows, Action<List<string[]>> apply, int selected)
        {
            m_cells = AddList("Cells", columns, rows, apply);
            if (selected >= 0 && selected < m_cells.Rows.Count)
                m_cells.CurrentCell = m_cells.Rows[selected].Cells[0];
        }

        private Cell SelectedCell()
        {
            DataGridViewRow row = m_cells?.CurrentRow;
            if (row == null) return null;
            return m_model.Grid.Cell((int)Number(Convert.ToString(row.Cells[0].Value), 0), (int)Number(Convert.ToString(row.Cells[1].Value), 0));
        }

        /// <summary>
        /// The rows onto the group's cells in order: a row sets the cell it stands for, or a new one
        /// (create, with the next cell ID past maxId) past the group's cells; a row whose I, J is no grid cell is left out (as the
        /// add-group dialog leaves such cells out); cells past the last row leave the group.
        /// </summary>
        protected void SetCells<TCell>(List<TCell> cells, List<string[]> rows, Func<int, TCell> create, Action<TCell, string[]> set, int maxId)
        {
            var kept = new List<TCell>();
            foreach (string[] row in rows.Where(r => m_model.Grid.Cell((int)Number(r[0], 0), (int)Number(r[1], 0)) != null))
            {
                TCell cell = kept.Count < cells.Count ? cells[kept.Count] : create(++maxId);
                set(cell, row);
                kept.Add(cell);
            }
            cells.Clear();
            cells.AddRange(kept);
        }

        /// <summary>An integer typed in a list, or fallback.</summary>
        protected static int Int(string text, int fallback) => (int)Number(text, fallback);
    }

    /// <summary>The flow boundary condition group editor.</summary>
    public class frmBcFlow : frmBcGroupEditor
    {
        public frmBcFlow(Form parent, Model model, object group, object cell = null, bool addBCGrp = false)
            : base("Flow Boundary", parent, model, group, cell, addBCGrp)
        {
            AddFields("Group", group, false);
            AddFields("Cell", cell, false);
        }
    }

    /// <summary>The withdrawal/return boundary condition group editor: the group's name and its cell pairs (withdrawal and return cell and layer, flow series, constant flow).</summary>
    public class frmBcWR : frmBcGroupEditor
    {
        public frmBcWR(Form parent, Model model, object group, object cell = null, bool addBCGrp = false)
            : base("Withdrawal/Return Boundary", parent, model, group, cell, addBCGrp)
        {
            var wr = (WithdrawalReturnBcGroup)group;
            AddFields("Group", wr.Options, false, "Name");
            AddCells(new[] { "Withdrawal I", "Withdrawal J", "Withdrawal K", "Return I", "Return J", "Return K", "Flow Series", "Constant Flow" },
                wr.Cells.Select(c => new object[] { c.Options.Withdrawal.column_idx, c.Options.Withdrawal.row_idx, c.Options.Withdrawal.Layer,
                    c.Options.Return.column_idx, c.Options.Return.row_idx, c.Options.Return.Layer, c.Options.FlowSeriesId, c.Options.ConstantFlow }),
                rows => SetCells(wr.Cells, rows, id => new BcWRPair(model)
                {
                    ID = id,
                    Type = wr.Type,
                    Group = wr
                }, (c, r) =>
                {
                    c.Options.Withdrawal.Layer = Int(r[2], c.Options.Withdrawal.Layer);
                    c.Options.Return.Layer = Int(r[5], c.Options.Return.Layer);
                    c.SetUpstreamCellIndices(Int(r[0], 0), Int(r[1], 0));
                    c.SetDownstreamCellIndices(Int(r[3], c.Options.Return.column_idx), Int(r[4], c.Options.Return.row_idx));
                    c.Options.FlowSeriesId = Int(r[6], c.Options.FlowSeriesId);
                    c.Options.ConstantFlow = (float)Number(r[7], c.Options.ConstantFlow);
                    c.GetCellIndices(model);
                }, model.BoundaryConditionRepository.GetMaxCellIDInGroupByType<BcWRPair>(model.BoundaryConditionRepository.BcGroupWR)),
                wr.Cells.IndexOf(cell as BcWRPair));
        }
    }

    /// <summary>The point source boundary condition group editor: the group's name and flow multiplier and its cells (flow series, constant flow, flow fraction, momentum flux).</summary>
    public class frmBC_PointSource : frmBcGroupEditor
    {
        public frmBC_PointSource(Form parent, Model model, object group, object cell = null, bool addBCGrp = false)
            : base("Point Source Boundary", parent, model, group, cell, addBCGrp)
        {
            var ps = (PointSourceBcGroup)group;
            AddFields("Group", ps.Options, false, "Name", "FlowMultiplier");
            AddCells(new[] { "I", "J", "Flow Series", "Constant Flow", "Flow Fraction", "Momentum Flux Option", "Momentum Flux Width" },
                ps.Cells.Select(c => new object[] { c.Options.column_idx, c.Options.row_idx, c.Options.FlowSeriesId, c.Options.ConstantFlowRate, c.Options.FlowFraction,
                    c.Options.MomentumFluxOption, c.Options.MomentumFlux }),
                rows => SetCells(ps.Cells, rows, id => new BcPtSrcCell(model)
                {
                    ID = id,
                    Type = ps.Type,
                    Group = ps,
                    Options = { FlowFraction = 1 }
                }, (c, r) =>
                {
                    c.SetCellIndices(model, Int(r[0], 0), Int(r[1], 0));
                    c.Options.FlowSeriesId = Int(r[2], c.Options.FlowSeriesId);
                    c.Options.ConstantFlowRate = (float)Number(r[3], c.Options.ConstantFlowRate);
                    c.Options.FlowFraction = (float)Number(r[4], c.Options.FlowFraction);
                    c.Options.MomentumFluxOption = Int(r[5], c.Options.MomentumFluxOption);
                    c.Options.MomentumFlux = (float)Number(r[6], c.Options.MomentumFlux);
                }, model.BoundaryConditionRepository.GetMaxCellIDInGroupByType<BcPtSrcCell>(model.BoundaryConditionRepository.BcGroupPointSource)),
                ps.Cells.IndexOf(cell as BcPtSrcCell));
        }
    }
}
