/*
 * Represents one open-boundary cell of a boundary group on the model grid. It keeps its column and
 * row in two places, its own m_col/m_row fields and the Options record, and the code keeps the two
 * equal. Constructors build the cell from stored options or by copying a template cell to a new
 * position. SetCellIndices and GetCellIndices then attach it to the matching grid cell's object
 * list, and UpdateCellIndices copies a moved grid cell's position back. Location builds a map
 * marker whose arrow depends on the group's face.
 */
using System;
using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.Repositories;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Data.InputDataModels.BoundaryConditions.OpenBoundary;
using Parse = EVRALIX.Common.Parse;

namespace EVRALIX.EFDC.BoundaryConditions
{
    public class BcLevelCell : BoundaryCell, IOptionsData<OpenBoundaryCell>
    {
        public float[] PCB, PSB;
        public OpenBcGroup Group;

        public OpenBoundaryCell Options { get; set; }

        public BcLevelCell(Model model) : base(model)
        {
            MouseClicked += MouseClick;
            // Starts with options at column 0, row 0, so FindBcCell, Location and ToString have
            // indices to read before real options are assigned.
            Options = new OpenBoundaryCell(0, 0);
        }

        public BcLevelCell(Model model, OpenBoundaryCell options, BoundaryType type, OpenBcGroup group) : this(model)
        {
            Type = type;
            Group = group;
            Options = options;
            // Copies the stored indices into m_col/m_row, which GetGridCell reads; attaching the
            // cell to a grid cell is left to GetCellIndices.
            m_col = options.column_idx;
            m_row = options.row_idx;
        }

        public BcLevelCell(Model model, BoundaryGroup<BcLevelCell> group, BcLevelCell cell, int col, int row) : this(model)
        {
            Type = cell.Type;
            Group = cell.Group;

            // Takes the template's options through Clone, and SetCellIndices then overwrites their
            // column and row with the new position.
            Options = cell.Options.Clone();
            SetCellIndices(model, col, row);
        }

        public override object Clone()
        {
            var clone = (BcLevelCell)base.Clone();
            // Replaces the Options reference carried over by the base clone with the result of
            // Options.Clone(); a null Options stays null.
            clone.Options = this.Options?.Clone();
            return clone;
        }

        public override BoundaryCell FindBcCell(int col, int row)
        {
            // Matches on the indices held in Options, not on m_col/m_row; the two agree after
            // SetCellIndices and UpdateCellIndices.
            if (Options.column_idx != col || Options.row_idx != row)
            {
                return null;
            }

            return this;
        }

        public override Cell GetGridCell(int index)
        {
            // The index argument is not used: the result always comes from this cell's single
            // column and row.
            return m_model.Grid.Cell(m_col, m_row);
        }

        public void SetCellIndices(Model model, int col, int row)
        {
            m_col = col;
            m_row = row;

            Options.column_idx = col;
            Options.row_idx = row;

            // Order matters: Options must hold the new indices before GetCellIndices looks the
            // grid cell up from them.
            GetCellIndices(model);
        }

        public override void GetCellIndices(Model model)
        {
            if (Options != null)
            {
                CellIn = model.Grid.Cell(Options.column_idx, Options.row_idx);
                if (CellIn != null)
                {
                    // When no grid cell exists at those indices, CellIn stays null and the cell is
                    // registered nowhere.
                    CellIn.Objects.Add(this);
                }
            }
        }

        public override void UpdateCellIndices()
        {
            if (CellIn != null)
            {
                // Copies the attached grid cell's current column and row back into both index
                // stores; without CellIn the old indices are kept.
                m_col = this.CellIn.Col;
                m_row = this.CellIn.Row;
                Options.column_idx = this.CellIn.Col;
                Options.row_idx = this.CellIn.Row;
            }
        }

        public override Annotation Location(Grid grid)
        {
            var annotation = grid.Location(Options.column_idx, Options.row_idx);
            if (annotation != null)
            {
                annotation.Data = this;
                annotation.IsVisible = true;
                annotation.IsMarkerVisible = true;
                annotation.IsTextVisible = false;

                // Group must be set whenever the grid returns an annotation. The arrow points
                // opposite the boundary face, so a North face draws a red south-pointing marker.
                // Any other face value leaves whatever symbol the grid supplied.
                switch (Group.Options.Face)
                {
                    case FaceType.North:
                        annotation.Symbol = new SymbolObject(SymbolStyle.South, System.Drawing.Color.Red);
                        break;
                    case FaceType.East:
                        annotation.Symbol = new SymbolObject(SymbolStyle.West, System.Drawing.Color.Red);
                        break;
                    case FaceType.South:
                        annotation.Symbol = new SymbolObject(SymbolStyle.North, System.Drawing.Color.Red);
                        break;
                    case FaceType.West:
                        annotation.Symbol = new SymbolObject(SymbolStyle.East, System.Drawing.Color.Red);
                        break;
                }


            }
            return annotation;
        }

        public void MouseClick(object sender, EventArgs e)
        {

        }

        public override string ToString()
        {
            return string.Format("I={0}, J={1}", Options.column_idx, Options.row_idx);
        }
    }
}
