using System;
using System.Collections.Generic;

namespace EVRALIX.EFDC;

/// <summary>
/// The layered view of a model grid: one <see cref="Cell3D"/> per plotted cell and layer,
/// indexed [I, J, K] by 0-based column, row and layer. Layers under a cell's bottom layer KL are
/// kept but inactive. The meshes <see cref="Mesh2D"/> and <see cref="Mesh3D"/> are built from it.
/// </summary>
public class Grid3D
{
    private List<Cell3D> m_activeCells = new List<Cell3D>();
    private float[] m_cumulativeDZC = new float[1];

    /// <summary>
    /// The 2D grid the layers were built from.
    /// </summary>
    public Grid BaseGrid { get; private set; }

    public Cell3D[,,] Cells { get; private set; } = new Cell3D[0, 0, 0];

    public int NI { get; private set; }
    public int NJ { get; private set; }
    public int NK { get; private set; }

    /// <summary>
    /// Number of active cells, all layers counted.
    /// </summary>
    public int CellCount => m_activeCells.Count;

    /// <summary>
    /// Builds the layers of every plotted cell of the grid, with their neighbours.
    /// </summary>
    public void BuildFromGrid2D(Grid grid)
    {
        BaseGrid = grid ?? throw new ArgumentNullException(nameof(grid));
        NI = grid.ControlData.GridHorizontal.NumberOfColumns;
        NJ = grid.ControlData.GridHorizontal.NumberOfRows;
        NK = Math.Max(1, grid.KC);

        // Cumulative layer fractions from the bottom: entry k is the sum of layers 0..k-1, so
        // entry NK is 1 for fractions that sum to one. Without fractions the layers are equal.
        float[] dzc = grid.ControlData.GridVertical.GlobalDzc;
        m_cumulativeDZC = new float[NK + 1];
        for (int k = 0; k < NK; k++)
            m_cumulativeDZC[k + 1] = m_cumulativeDZC[k] + (dzc != null && k < dzc.Length ? dzc[k] : 1f / NK);

        Cells = new Cell3D[NI, NJ, NK];
        m_activeCells = new List<Cell3D>();
        foreach (Cell cell in grid.Cells)
        {
            if (cell == null || !cell.IsPlotted)
                continue;
            int i = cell.Col - 1;
            int j = cell.Row - 1;
            if (i < 0 || j < 0 || i >= NI || j >= NJ)
                continue;

            int kBottom = Math.Max(0, cell.KL - 1);
            for (int k = 0; k < NK; k++)
            {
                var cell3D = new Cell3D(i, j, k)
                {
                    BaseCell = cell,
                    ParentGrid = this,
                    Value = cell.BELV,
                    IsActive = k >= kBottom,
                    LayerFraction = cell.DZC != null && k < cell.DZC.Length
                        ? cell.DZC[k]
                        : m_cumulativeDZC[k + 1] - m_cumulativeDZC[k]
                };
                cell3D.LayerThickness = cell3D.LayerFraction * cell.Depth;
                Cells[i, j, k] = cell3D;
                if (cell3D.IsActive)
                    m_activeCells.Add(cell3D);
            }
        }

        foreach (Cell3D cell3D in m_activeCells)
        {
            cell3D.East = GetActive(cell3D.I + 1, cell3D.J, cell3D.K);
            cell3D.West = GetActive(cell3D.I - 1, cell3D.J, cell3D.K);
            cell3D.North = GetActive(cell3D.I, cell3D.J + 1, cell3D.K);
            cell3D.South = GetActive(cell3D.I, cell3D.J - 1, cell3D.K);
            cell3D.Up = GetActive(cell3D.I, cell3D.J, cell3D.K + 1);
            cell3D.Down = GetActive(cell3D.I, cell3D.J, cell3D.K - 1);
        }
    }

    private Cell3D GetActive(int i, int j, int k)
    {
        if (i < 0 || j < 0 || k < 0 || i >= NI || j >= NJ || k >= NK)
            return null;
        Cell3D cell3D = Cells[i, j, k];
        return cell3D != null && cell3D.IsActive ? cell3D : null;
    }

    /// <summary>
    /// The active cells, in column, row and layer order of the 2D grid's cell list.
    /// </summary>
    public IReadOnlyList<Cell3D> GetActiveCells() => m_activeCells;

    /// <summary>
    /// Cumulative layer fractions, NK + 1 entries from 0 at the bottom.
    /// </summary>
    public float[] GetCumulativeDZC() => m_cumulativeDZC;

    /// <summary>
    /// Node lattice offset of corner 0..3 of a cell. For area &gt; 0 the corners map to
    /// (0,0),(0,1),(1,1),(1,0); otherwise to (0,0),(1,0),(1,1),(0,1).
    /// </summary>
    public void GetCornerOffsets(int corner, double area, out int offsetI, out int offsetJ)
    {
        if (area > 0)
        {
            offsetI = (corner >= 2) ? 1 : 0;
            offsetJ = (corner > 0 && corner < 3) ? 1 : 0;
        }
        else
        {
            offsetJ = (corner >= 2) ? 1 : 0;
            offsetI = (corner > 0 && corner < 3) ? 1 : 0;
        }
    }

    public Mesh3D BuildMesh3D() => Mesh3D.Build(this);

    public Mesh2D BuildMesh2D() => Mesh2D.Build(this);
}
