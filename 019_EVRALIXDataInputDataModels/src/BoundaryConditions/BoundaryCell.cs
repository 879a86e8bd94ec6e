/*
 * Represents one grid cell of a boundary group. It is held as a CellIndex but written by
 * InlineObjectJsonConverter as row and column numbers, plus a layer in the layered subtype. The
 * row maps to the index's J and the column to its I, and each setter rebuilds the record with a
 * with expression. Each Validate runs its own type's validator and prints the failures.
 */
using Newtonsoft.Json;
using EVRALIX.Data.Components;
using EVRALIX.Data.Converters;
using Newtonsoft.Json.Converters;
using System;
using FluentValidation;

namespace EVRALIX.Data.InputDataModels.BoundaryConditions;

[JsonConverter(typeof(InlineObjectJsonConverter))]
public class BoundaryCell
{
    [JsonIgnore]
    public CellIndex CellIndex { get; set; }
    public BoundaryCell() { }
    public BoundaryCell(int col, int row) : this() { CellIndex = new(col, row); }
    [JsonProperty("row", Order = 1)]
    public virtual int row_idx { get => CellIndex.J; set => CellIndex = CellIndex with { J = value }; }
    [JsonProperty("column", Order = 2)]
    public virtual int column_idx { get => CellIndex.I; set => CellIndex = CellIndex with { I = value }; }

    public bool Validate()
    {
        var validator = new BoundaryCellValidator();
        var result = validator.Validate(this);
        if (!result.IsValid)
        {
            foreach (var error in result.Errors)
            {
                Console.WriteLine($"{nameof(BoundaryCell)} - {error.PropertyName} invalid. {error.ErrorMessage}");
            }
        }
        return result.IsValid;
    }
}

public class BoundaryCellValidator : AbstractValidator<BoundaryCell>
{
    public BoundaryCellValidator()
    {
    }
}

[JsonConverter(typeof(InlineObjectJsonConverter))]
public class LayeredBoundaryCell : BoundaryCell
{
    public LayeredBoundaryCell() { }
    /// <summary>
    /// The layer is 1 when the caller gives none.
    /// </summary>
    public LayeredBoundaryCell(int col, int row, int layer=1) : base(col, row) { Layer = layer; }

    [JsonProperty("layer", Order = 3)]
    public virtual int Layer { get; set; }

    /// <summary>
    /// new hides the base method rather than overriding it, so a call made through a BoundaryCell
    /// reference runs the base validator.
    /// </summary>
    public new bool Validate()
    {
        var validator = new LayeredBoundaryCellValidator();
        var result = validator.Validate(this);
        if (!result.IsValid)
        {
            foreach (var error in result.Errors)
            {
                Console.WriteLine($"{nameof(LayeredBoundaryCell)} - {error.PropertyName} invalid. {error.ErrorMessage}");
            }
        }
        return result.IsValid;
    }
}
