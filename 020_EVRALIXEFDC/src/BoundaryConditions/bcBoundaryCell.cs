/*
 * BoundaryCell pairs a model reference with a grid column and row. It exposes a click event and an
 * activity check against the grid, while most of its virtual members return null or do nothing at
 * this level. BoundaryConditionHelpers looks up a cell across a list of boundary groups, first by
 * direct ID match and then by a running count across groups.
 */
using System;
using System.Collections.Generic;
using EVRALIX.Common;
using static EVRALIX.EFDC.Constants;
using EVRALIX.Common.Enums;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.Interfaces;
using EVRALIX.Common.Mapping;
using EVRALIX.Common.SystemHelpers;

namespace EVRALIX.EFDC.BoundaryConditions
{
    public class BoundaryCell : ICloneable, IIndexable
    {
        protected Model m_model;
        protected int m_col;
        protected int m_row;

        #region public members
        public int ID;
        public BoundaryType Type;
        public Cell CellIn;
        #endregion

        #region public events
        public event EventHandler MouseClicked;
        #endregion

        #region public properties
        public Model Model
        {
            get { return m_model; }
            set { m_model = value; }
        }
        #endregion

        #region IIndexable implementation
        public int Index { get; set; }
        #endregion

        #region ICloneable implementation

        public virtual object Clone()
        {
            // MemberwiseClone is shallow, so the copy shares the Model, CellIn and any
            // MouseClicked subscribers with the original.
            BoundaryCell cln = (BoundaryCell)this.MemberwiseClone();
            return cln;
        }

        #endregion

        public BoundaryCell(Model model)
        {
            m_model = model;
        }
        /// <summary>
        /// The index argument is not used; the cell comes from m_col and m_row.
        /// </summary>
        public virtual Cell GetGridCell(int index)
        {
            return m_model.Grid.Cell(m_col, m_row);
        }

        public virtual BoundaryCell FindBcCell(int col, int row)
        {
            return null;
        }

        public virtual void GetCellIndices(Model model)
        {
        }

        public virtual void UpdateCellIndices()
        {
        }

        public virtual Annotation Location(Grid grid)
        {
            return null;
        }

        public virtual Annotation[] Locations(Grid grid)
        {
            return null;
        }

        public virtual void OnClick()
        {
            // MouseClicked is raised only when a handler is attached.
            if (MouseClicked != null)
            {
                MouseClicked(this, new EventArgs());
            }
        }

        /// <summary>
        /// The index argument is ignored here too; the result is the column and row, e.g. "12,7".
        /// </summary>
        public string Address(int index)
        {
            return string.Format("{0},{1}", m_col, m_row);
        }

        public override string ToString()
        {
            return "Boundary cell type: " + Type.ToString();
        }

        public bool BoundaryCellIsActive()
        {
            // A column or row of 0 is treated as having no grid position, so such a cell counts as
            // active without a grid lookup. Otherwise a missing or inactive grid cell makes it
            // inactive.
            if (m_col != 0 && m_row != 0)
            {
                Cell cell = m_model.Grid.Cell(m_col, m_row);
                if (cell == null || !cell.IsActive)
                {
                    return false;
                }
            }
            return true;
        }

    }

    public class BoundaryConditionHelpers
    {
        /// <summary>
        /// The first pass returns, in list order, the first cell in a group of the requested type
        /// whose ID equals cellId.
        /// </summary>
        public static U FindBcCellByID<T, U>(List<T> boundaries,  BoundaryType type, int cellId) where T : BoundaryGroup<U> where U : BoundaryCell
        {
            foreach (T boundary in boundaries)
            {
                if (boundary.Type != type) continue;

                foreach (U cell in boundary.Cells)
                {
                    if (cell.ID == cellId)
                    {
                        return cell;
                    }    
                }
            }

            // When no ID matches, groups of other types add their cell counts and each cell in a
            // matching group adds its ID, until the running total equals cellId. Example: a 3-cell
            // group of another type, then a matching group with cell IDs 1 and 2, searched for 4.
            // The total goes 3, then 4 at the first matching cell, which is returned. If the total
            // never equals cellId, the result is null.
            int cellCount = 0;

            foreach (T boundary in boundaries)
            {
                if (boundary.Type != type)
                {
                    cellCount = cellCount + boundary.Cells.Count;
                }
                else
                {
                    foreach (U cell in boundary.Cells)
                    {
                        cellCount = cellCount + cell.ID;
                        if (cellCount == cellId)
                        {
                            return cell; 
                        }
                    }
                }
            }

            // NOT FOUND
            return null;
        }

        /// <summary>
        /// Uses the same two-pass search as FindBcCellByID, but selects groups by Options.Face
        /// instead of Type.
        /// </summary>
        public static BcLevelCell FindBcCellByFace(List<OpenBcGroup> boundaries, FaceType face, int cellId)
        {
            foreach (OpenBcGroup boundary in boundaries)
            {
                if (boundary.Options.Face != face) continue;

                foreach (BcLevelCell cell in boundary.Cells)
                {
                    if (cell.ID == cellId)
                    {
                        return cell;
                    }    
                }
            }

            int cellCount = 0;

            foreach (OpenBcGroup boundary in boundaries)
            {
                if (boundary.Options.Face != face)
                {
                    cellCount = cellCount + boundary.Cells.Count;
                }
                else
                {
                    foreach (BcLevelCell cell in boundary.Cells)
                    {
                        cellCount = cellCount + cell.ID;
                        if (cellCount == cellId)
                        {
                            return cell; 
                        }
                    }
                }
            }

            // NOT FOUND
            return null;
        }

    }

}
