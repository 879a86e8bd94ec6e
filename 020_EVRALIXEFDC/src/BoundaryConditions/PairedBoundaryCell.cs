/*
 * Base for boundary cells that link an upstream cell (base m_col/m_row, CellIn) to a downstream
 * cell (m_colDownstream/m_rowDownstream, CellOut). SetCellIndices stores both index pairs through
 * the overridable setters, then GetCellIndices resolves both grid cells and registers this object
 * on each one it finds. UpdateCellIndices copies the positions back from whichever cells were
 * found.
 */
using EVRALIX.Common.Enums;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.SystemHelpers;

namespace EVRALIX.EFDC.BoundaryConditions;

public abstract class PairedBoundaryCell : BoundaryCell
{
    protected int m_colDownstream;
    protected int m_rowDownstream;
    public Cell CellOut;
        
    protected PairedBoundaryCell(Model model) : base(model)
    {
    }
    public virtual void SetUpstreamCellIndices(int col, int row)
    {
        m_col = col;
        m_row = row;
    }
    public virtual void SetDownstreamCellIndices(int col, int row)
    {
        m_colDownstream = col;
        m_rowDownstream = row;
    }
    public void SetCellIndices(Model model, int colU, int rowU, int colD, int rowD)
    {
        SetUpstreamCellIndices(colU, rowU);
        SetDownstreamCellIndices(colD, rowD);
        GetCellIndices(model);
    }
    public override void GetCellIndices(Model model)
    {
        CellIn = model.Grid.Cell(m_col, m_row);
        CellIn?.Objects.Add(this);
        CellOut = model.Grid.Cell(m_colDownstream, m_rowDownstream);
        CellOut?.Objects.Add(this);
    }
    public override void UpdateCellIndices()
    {
        if (CellIn != null)
        {
            m_col = CellIn.Col;
            m_row = CellIn.Row;
        }

        // Each end updates on its own, so a missing CellOut leaves the downstream indices as they
        // were.
        if (CellOut != null)
        {
            m_colDownstream = CellOut.Col;
            m_rowDownstream = CellOut.Row;
        }
    }
}
