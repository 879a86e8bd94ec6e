using EVRALIX.Common.Enums;
using EVRALIX.Common.Geometry;
using EVRALIX.Data.InputDataModels.BoundaryConditions.WithdrawalReturnBoundary;
using EVRALIX.Common.Repositories;
using System.Drawing;

namespace EVRALIX.EFDC.BoundaryConditions
{
    /// <summary>
    /// Linked withdrawal (upstream) and return (downstream) cells. The overrides keep the base
    /// indices and Options.Withdrawal/Return in step.
    /// </summary>
    public class BcWRPair : PairedBoundaryCell, IOptionsData<WRBoundaryPair>
    {
        public WithdrawalReturnBcGroup Group;

        public WRBoundaryPair Options { get; set; }

        /// <summary>
        /// By model
        /// </summary>
        /// <param name="model"></param>
        public BcWRPair(Model model) : base(model)
        {
            // Concentration arrays get at least one tracer class, and no water-quality variables
            // when water quality is off.
            var tracerCount = model.TracerModule.ClassCount > 0 ? model.TracerModule.ClassCount : 1;
            var wqvCnt = model.IsWaterQualityOn ? model.WQModule.NWQV : 0;
            Type = BoundaryType.W;
            Options = new WRBoundaryPair(0, 0);
            Options.ConstantConcentration.ResizeArrays(tracerCount, model.NSED, model.NSND, model.ChemFate.ClassCount, wqvCnt);
        }

        /// <summary>
        /// By class for general case
        /// </summary>
        /// <param name="model"></param>
        /// <param name="options"></param>
        /// <param name="group"></param>
        public BcWRPair(Model model, WRBoundaryPair options, WithdrawalReturnBcGroup group) : this(model)
        {
            Type = BoundaryType.W;
            Group = group;
            // Replaces the Options sized by this(model), so the supplied options are used with
            // their own array sizes.
            Options = options;
        }

        /// <summary>
        /// By class and indices for withdrawal return cells
        /// </summary>
        /// <param name="model"></param>
        /// <param name="group"></param>
        /// <param name="id"></param>
        /// <param name="iwru"></param>
        /// <param name="jwru"></param>
        /// <param name="kwru"></param>
        /// <param name="iwrd"></param>
        /// <param name="jwrd"></param>
        /// <param name="kwrd"></param>
        public BcWRPair(Model model, WithdrawalReturnBcGroup group, int id, int iwru, int jwru, int kwru, int iwrd, int jwrd, int kwrd) : this(model)
        {
            ID = id;
            Group = group;
            Type = BoundaryType.W;
            Options.Withdrawal.Layer = kwru;
            Options.Return.Layer = kwrd;
            // Layers are set first, then both cell indices, and GetCellIndices runs only once both
            // ends are known.
            SetUpstreamCellIndices(iwru, jwru);
            SetDownstreamCellIndices(iwrd, jwrd);
            GetCellIndices(model);
        }

        /// <summary>
        /// Based on a cell from model and super class with no other parameters.
        /// </summary>
        /// <param name="model"></param>
        /// <param name="group"></param>
        /// <param name="cell"></param>
        /// <param name="col"></param>
        /// <param name="row"></param>
        public BcWRPair(Model model, WithdrawalReturnBcGroup group, BcWRPair cell, int col, int row) : this(model)
        {
            // As in the structure copy, if col or row lies next to the source's return cell, the
            // new return cell goes at (col,row) with the withdrawal at the source's offset;
            // otherwise the new withdrawal cell goes there. Source W(5,5) R(7,5) clicked at (6,9)
            // gives W(4,9) R(6,9). Clicked at (10,10) it gives W(10,10) R(12,10).
            Type = cell.Type;
            Group = cell.Group;
            //wr boundary location link handling
            if (cell.Options.Return.column_idx == col - 1 || cell.Options.Return.column_idx == col + 1 ||
                cell.Options.Return.row_idx == row - 1 || cell.Options.Return.row_idx == row + 1)
            {
                SetUpstreamCellIndices(col + cell.Options.Withdrawal.column_idx - cell.Options.Return.column_idx,
                 row + cell.Options.Withdrawal.row_idx - cell.Options.Return.row_idx);
                SetDownstreamCellIndices(col, row);
            }
            else
            {
                SetUpstreamCellIndices(col, row);
                SetDownstreamCellIndices(col + cell.Options.Return.column_idx - cell.Options.Withdrawal.column_idx,
                    row + cell.Options.Return.row_idx - cell.Options.Withdrawal.row_idx);
            }
            // GetCellIndices runs after the indices and the copied options are in place.
            Options.Get(cell.Options);
            GetCellIndices(model);
        }

        public override object Clone()
        {
            var clone = (BcWRPair)base.Clone();
            // The clone gets its own Options object. A null Options stays null.
            clone.Options = Options?.Clone();
            return clone;
        }

        public override void SetUpstreamCellIndices(int col, int row)
        {
            // Options must be set before this is called. Base and Options are updated together so
            // the two never disagree.
            base.SetUpstreamCellIndices(col, row);
            Options.Withdrawal.column_idx = col;
            Options.Withdrawal.row_idx = row;
        }

        public override void SetDownstreamCellIndices(int col, int row)
        {
            base.SetDownstreamCellIndices(col, row);
            Options.Return.column_idx = col;
            Options.Return.row_idx = row;
        }

        /// <summary>
        /// Returns this if the indices of the Withdrawal or return cells match the given indices
        /// </summary>
        /// <param name="col"></param>
        /// <param name="row"></param>
        /// <returns></returns>
        public override BoundaryCell FindBcCell(int col, int row)
        {
            //there are two cells, an upstream and a downstream
            if (Options.Withdrawal.column_idx == col && Options.Withdrawal.row_idx == row)
                return this;
            // Either end of the pair returns the same object. null means neither cell matches.
            if (Options.Return.column_idx == col && Options.Return.row_idx == row)
                return this;
            return null;
        }

        /// <summary>
        /// Gets the grid cell for this bc based on index
        /// </summary>
        /// <param name="index">0- upstream, 1- downstream</param>
        /// <returns></returns>
        public override Cell GetGridCell(int index)
        {
            // Any index other than 0 yields the return cell.
            if (index == 0)
                return m_model.Grid.Cell(Options.Withdrawal.column_idx, Options.Withdrawal.row_idx);
            else
                return m_model.Grid.Cell(Options.Return.column_idx, Options.Return.row_idx);
        }

        public override Annotation Location(Grid grid)
        {
            // Only the withdrawal cell is marked here, and a null location is passed back as is.
            var ln = grid.Location(Options.Withdrawal.column_idx, Options.Withdrawal.row_idx);
            if (ln != null)
            {
                ln.Symbol = new SymbolObject(SymbolStyle.Square, Color.Blue);
                ln.Data = this;
                ln.IsVisible = true;
                ln.IsMarkerVisible = true;
                ln.IsTextVisible = false;
            }
            return ln;
        }

        public override Annotation[] Locations(Grid grid)
        {
            var lns = new Annotation[2];

            lns[0] = grid.Location(Options.Withdrawal.column_idx, Options.Withdrawal.row_idx);
            lns[0].Symbol = new SymbolObject(SymbolStyle.Square, Color.Blue);
            // Both markers carry this pair as Data, so selecting either one leads to the same
            // boundary. The square marks withdrawal and the circle marks return.
            lns[0].Data = this;

            lns[1] = grid.Location(Options.Return.column_idx, Options.Return.row_idx);
            lns[1].Symbol = new SymbolObject(SymbolStyle.Circle, Color.Blue);
            lns[1].Data = this;

            return lns;
        }
    }
}
