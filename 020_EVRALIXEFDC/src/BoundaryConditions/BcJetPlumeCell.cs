/*
 * Represents a jet/plume boundary as two grid cells: an upstream withdrawal cell and a downstream
 * discharge cell. Their positions are mirrored into Options. Instances are built empty, from given
 * options, or by cloning another cell at a new position with its withdrawal-to-discharge offset
 * kept. The Set*CellIndices overrides keep the base indices and Options in step, and the lookup,
 * grid-cell and annotation methods read positions back from Options.
 */
using EVRALIX.Common.Enums;
using EVRALIX.Common.Geometry;
using EVRALIX.Data.InputDataModels.BoundaryConditions.JetPlumeBoundary;

namespace EVRALIX.EFDC.BoundaryConditions;

/// <summary>
/// A jet/plume boundary cell pairing a withdrawal cell with a discharge cell.
/// </summary>
public class BcJetPlumeCell : PairedBoundaryCell, Common.Repositories.IOptionsData<JetPlumeBoundaryCell>
{
    public JetPlumeBcGroup Group;

    public JetPlumeBoundaryCell Options { get; set; }

    /// <summary>
    /// Constructs empty boundary object.
    /// </summary>
    public BcJetPlumeCell(Model model) : base(model)
    {
        Type = BoundaryType.JetPlume;
        // Gives the Set*CellIndices overrides an Options object to write into, since the other
        // constructors chain here first.
        Options = new JetPlumeBoundaryCell(0, 0);
    }

    public BcJetPlumeCell(Model model, JetPlumeBoundaryCell options, JetPlumeBcGroup group) : this(model)
    {
        Type = BoundaryType.JetPlume;
        Group = group;
        Options = options;
    }

    /// <summary>
    /// Constructor used for cloning BcJetPlume cells
    /// </summary>
    public BcJetPlumeCell(Model model, BoundaryGroup<BcJetPlumeCell> group, BcJetPlumeCell cell, int col, int row) : this(model)
    {
        Type = cell.Type;
        Group = cell.Group;
        // The setters below write into Options, so the source's options are cloned rather than
        // shared, which would move the source cell too.
        Options = cell.Options.Clone();

        // If the withdrawal cell is adjacent to the target position, place the withdrawal cell there; otherwise place the discharge cell there.
        if (cell.Options.Withdrawal.Column == col - 1 || cell.Options.Withdrawal.Column == col + 1 || cell.Options.Withdrawal.Row == row - 1 || cell.Options.Withdrawal.Row == row + 1)
        {
            // Example: withdrawal (5,5), discharge (7,5), target (6,9). Column 5 equals col-1, so
            // withdrawal goes to (6,9) and discharge to (6+2, 9+0) = (8,9).
            SetUpstreamCellIndices(col, row);
            SetDownstreamCellIndices(col + (cell.Options.column_idx - cell.Options.Withdrawal.Column), row + (cell.Options.row_idx - cell.Options.Withdrawal.Row));
        }
        else
        {
            // Discharge takes the target, and withdrawal is offset from it by the source's
            // withdrawal-minus-discharge difference.
            SetUpstreamCellIndices(col + (cell.Options.Withdrawal.Column - cell.Options.column_idx), row + (cell.Options.Withdrawal.Row - cell.Options.row_idx));
            SetDownstreamCellIndices(col, row);
        }

        GetCellIndices(model);
    }

    public override object Clone()
    {
        var clone = (BcJetPlumeCell)base.Clone();
        // Replaces the Options reference taken by base.Clone with Options.Clone(), or null when
        // Options is null.
        clone.Options = this.Options?.Clone();
        return clone;
    }

    public override void SetUpstreamCellIndices(int col, int row)
    {
        // Base indices and Options.Withdrawal are both updated so either view gives the same
        // upstream position.
        base.SetUpstreamCellIndices(col, row);

        Options.Withdrawal.Column = col;
        Options.Withdrawal.Row = row;
    }

    public override void SetDownstreamCellIndices(int col, int row)
    {
        base.SetDownstreamCellIndices(col, row);

        Options.column_idx = col;
        Options.row_idx = row;
    }

    public override BoundaryCell FindBcCell(int col, int row)
    {
        // Returns this when (col,row) is either the discharge or the withdrawal cell, and null
        // otherwise.
        if (Options.column_idx != col || Options.row_idx != row)
        {
            if (Options.Withdrawal.Column != col || Options.Withdrawal.Row != row) return null;
        }

        return this;
    }

    /// <summary>
    /// Find the Grid.Cell that is associated with this boundary cell.
    /// </summary>
    /// <param name="index">Index of the boundary cell (0 for the discharge cell, otherwise the withdrawal cell)</param>
    public override Cell GetGridCell(int index)
    {
        // Any nonzero index, negative included, selects the withdrawal cell.
        if (index != 0)
        {
            return m_model.Grid.Cell(Options.Withdrawal.Column, Options.Withdrawal.Row);
        }
        
        return m_model.Grid.Cell(Options.column_idx, Options.row_idx);
    }

    public override Annotation Location(Grid grid)
    {
        // Only the discharge cell is marked; a null location is returned unchanged.
        var annotation = grid.Location(Options.column_idx, Options.row_idx);
        if (annotation != null)
        {
            annotation.Symbol = new SymbolObject(SymbolStyle.Triangle, System.Drawing.Color.Cyan);
            annotation.Data = this;
            annotation.IsVisible = true; annotation.IsMarkerVisible = true; annotation.IsTextVisible = false;
        }
        return annotation;
    }

    public override Annotation[] Locations(Grid grid)
    {
        // Element 0 is the withdrawal cell and element 1 the discharge cell, the reverse of
        // GetGridCell's index meaning.
        var annotations = new Annotation[2];
        annotations[0] = grid.Location(Options.Withdrawal.Column, Options.Withdrawal.Row);
        annotations[0].Symbol = new SymbolObject(SymbolStyle.Triangle, System.Drawing.Color.Cyan);
        annotations[0].Data = this;

        annotations[1] = grid.Location(Options.column_idx, Options.row_idx);
        annotations[1].Symbol = new SymbolObject(SymbolStyle.JetPlume, System.Drawing.Color.Cyan);
        annotations[1].Data = this;

        return annotations;
    }
}
