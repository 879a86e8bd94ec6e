namespace EVRALIX.Data.Components
{
    /// <summary>
    /// The cell metadata a <see cref="GridData{T}"/> keeps beside its values: enough to weight a
    /// value by the water volume of its cell and layer.
    /// </summary>
    public interface ICellData
    {
        /// <summary>Plan area of the cell (m2).</summary>
        double CellArea();

        /// <summary>Water depth of the cell (m).</summary>
        float Depth { get; }

        /// <summary>Fraction of the depth held by each layer.</summary>
        float[] DZC { get; }

        ICellData Clone();
    }
}
