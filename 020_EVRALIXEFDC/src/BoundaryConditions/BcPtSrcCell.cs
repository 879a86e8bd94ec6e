/*
 * Represents one point-source boundary location on the model grid and keeps its column and row in
 * two places: the base fields m_col/m_row and the Options object that holds the cell's settings. A
 * cell is built from defaults at (0, 0), from existing options, or as a copy of a template cell at
 * a new position that evens out flow fractions in the group. SetCellIndices and UpdateCellIndices
 * keep both index copies in step, and GetCellIndices resolves CellIn and registers this object on
 * it.
 */
using System;
using System.Drawing;
using EVRALIX.Common.Repositories;
using EVRALIX.Data.InputDataModels.BoundaryConditions.PointSourceBoundary;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.Enums;


namespace EVRALIX.EFDC.BoundaryConditions
{
    public class BcPtSrcCell : BoundaryCell, IOptionsData<PointSourceBoundaryCell>
    {
        public int[] K;
        public float[] QSS = new float[] { 1.0f };
        public bool SetWQseriesID;
        public PointSourceBcGroup Group;
        public PointSourceBoundaryCell Options { get; set; }


        public BcPtSrcCell(Model model) : base(model)
        {
            MouseClicked += MouseClick;
            Options = new PointSourceBoundaryCell(0, 0);
            Type = BoundaryType.POINT_SOURCE;
        }
        public BcPtSrcCell(Model model, PointSourceBoundaryCell options, PointSourceBcGroup grp) : this(model)
        {
            Type = BoundaryType.POINT_SOURCE;
            Group = grp;
            Options = options;
            // A null options argument leaves both indices at 0 and Options null.
            m_col = options?.column_idx ?? 0;
            m_row = options?.row_idx ?? 0;
        }
        public BcPtSrcCell(Model model, BoundaryGroup<BcPtSrcCell> group, BcPtSrcCell cell, int col, int row) : this(model)
        {
            Options.FlowFraction = 1.0f;
            int curcnt = group.Cells.Count;

            //  Adjust all flow fractions
            if (curcnt > 0)
            {
                // Every existing group cell gets an equal share that counts the cell being added,
                // e.g. 3 existing cells give 1 / (3 + 1) = 0.25 each; this cell is not added to
                // group.Cells here.
                Options.FlowFraction = 1.0f / (curcnt + 1);
                foreach (var bcPtSrcCell in group.Cells)
                {
                    bcPtSrcCell.Options.FlowFraction = Options.FlowFraction;
                }
            }

            Type = cell.Type;
            Group = cell.Group;
            // Options is replaced by a copy of the template cell's options, which supplies this
            // cell's flow fraction and other settings; the indices in it are overwritten by the
            // next call.
            Options = (PointSourceBoundaryCell)cell.Options.Clone();
            SetCellIndices(model, col, row);
        }

        public override object Clone()
        {
            var newCell = (BcPtSrcCell)base.Clone();
            // The copy gets the result of Options.Clone() instead of whatever Options reference
            // base.Clone left in place.
            newCell.Options = (PointSourceBoundaryCell)Options?.Clone();
            return newCell;
        }

        public override BoundaryCell FindBcCell(int col, int row)
        {
            // Matches on the indices stored in Options, not on m_col/m_row.
            if ((Options.column_idx != col) || (Options.row_idx != row))
                return null;
            return this;
        }
        public override Cell GetGridCell(int index)
        {
            // index is ignored; the result is always the grid cell at m_col, m_row.
            return m_model.Grid.Cell(m_col, m_row);
        }


        public void SetCellIndices(Model model, int col, int row)
        {
            m_col = col;
            m_row = row;
            Options.column_idx = col;
            Options.row_idx = row;
            // The indices must be stored first, because the lookup reads m_col/m_row.
            GetCellIndices(model);
        }
        public override void GetCellIndices(Model model)
        {
            CellIn = model.Grid.Cell(m_col, m_row);
            CellIn?.Objects.Add(this);
        }

        public override void UpdateCellIndices()
        {
            if (CellIn != null)
            {
                // Copies CellIn's current position back into both index copies; without a CellIn
                // nothing changes.
                m_col = CellIn.Col;
                m_row = CellIn.Row;
                Options.column_idx = CellIn.Col;
                Options.row_idx = CellIn.Row;
            }
        }

        public override Annotation Location(Grid grid)
        {
            // Returns null when the grid has no location here; otherwise the marker is a yellow X
            // with no text, and Data points back to this cell.
            var loc = grid.Location(Options.column_idx, Options.row_idx);
            if (loc != null)
            {
                loc.Symbol = new SymbolObject(SymbolStyle.XCross, Color.Yellow);
                loc.Data = this;
                loc.IsVisible = true;
                loc.IsMarkerVisible = true;
                loc.IsTextVisible = false;
            }
            return loc;
        }

        public void MouseClick(object sender, EventArgs e)
        {
        }

        public override string ToString()
        {
            return $"Flow boundary type: {Type}";
        }
    }
}
