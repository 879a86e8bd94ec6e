using EVRALIX.Common.Enums;
using EVRALIX.Common.SystemHelpers;
using System;
using System.Collections.Generic;

namespace EVRALIX.EFDC
{
    // ================================================================
    // GridTransformer.cs  —  Unified Grid Transformation Engine
    // ================================================================
    //
    // All five operations — FlipI, FlipJ, TransposeIJ, RotateCW,
    // RotateCCW — follow the same pipeline:
    //
    //   1. Build cells in the target orientation
    //   2. Rebuild CellMap
    //   3. Update grid dimensions and transform sub-systems
    //   4. Remap all boundary condition cell references
    //   5. Remap open boundary faces
    //   6. Remap connectors, redetect grid blocks and commit the remap
    //
    // Each operation supplies a TransformSpec that parameterises the
    // varying pieces (code mapping, face mapping, neighbour remap,
    // node reorder, index mapping, connector remap). The shared
    // pipeline in Apply() handles everything else.
    //
    // Coordinate convention: UTM Northing = +Y on screen (up).
    // EFDC Row = J (bottom = 1, matching Northing).
    // North = +Row (higher Northing), South = −Row.
    // ================================================================

    public class GridTransformer
    {
        private readonly Grid _grid;

        public GridTransformer(Grid grid)
        {
            // The grid is kept by reference, and every operation changes it in place. Apply has no
            // rollback, so a step that throws leaves the earlier steps applied.
            _grid = grid;
        }

        // ============================================================
        // PUBLIC API — five operations
        // ============================================================

        /// <summary>
        /// Mirror the grid horizontally. East becomes West.
        /// </summary>
        public void FlipI()
        {
            Apply(BuildFlipI());
        }

        /// <summary>
        /// Mirror the grid vertically. North becomes South.
        /// </summary>
        public void FlipJ()
        {
            Apply(BuildFlipJ());
        }

        /// <summary>
        /// Reposition the grid row indexes. In the code, we swap row and column, but
        /// visually the orientation remains the same.
        /// </summary>
        public void TransposeIJ()
        {
            Apply(BuildTransposeIJ());
        }

        /// <summary>
        /// Rotate 90° clockwise. West→North, North→East, East→South, South→West.
        /// </summary>
        public void RotateCW()
        {
            Apply(BuildRotateCW());
        }

        /// <summary>
        /// Rotate 90° counter-clockwise. North→West, West→South, South→East, East→North.
        /// </summary>
        public void RotateCCW()
        {
            Apply(BuildRotateCCW());
        }

        // ============================================================
        // TRANSFORM SPECIFICATION
        // ============================================================

        private sealed class TransformSpec
        {
            /// <summary>
            /// Given target (newIC, newJC), produces (oldCol, oldRow, newCol, newRow) tuples.
            /// </summary>
            public required Func<IEnumerable<(int oldCol, int oldRow, int newCol, int newRow)>> Iterate { get; init; }
            /// <summary>
            /// These are the sizes of the new CellMap. Transpose and the rotations swap the old IC
            /// and JC.
            /// </summary>
            public required int NewIC { get; init; }
            public required int NewJC { get; init; }

            /// <summary>
            /// Map a boundary type code for cells at boundary edges.
            /// </summary>
            public required Func<int, int> MapCode { get; init; }

            /// <summary>
            /// Remap neighbour references after assignment.
            /// </summary>
            public required Action<Cell> RemapNeighbors { get; init; }

            /// <summary>
            /// Reorder the 4 nodes to match the new cell orientation.
            /// </summary>
            public required Func<(double X, double Y)[], (double X, double Y)[]> ReorderNodes { get; init; }

            /// <summary>
            /// If true, old inactive cells are preserved in CellMap.
            /// </summary>
            public bool PreserveInactive { get; init; }

            /// <summary>
            /// If true, GridHorizontal dimensions are swapped after transform.
            /// </summary>
            public bool SwapsDimensions { get; init; }

            /// <summary>
            /// Transform the decomposition (if present).
            /// </summary>
            public required Action<Decomposition> TransformDecomp { get; init; }

            /// <summary>
            /// Transform pressure-gradient grid blocks.
            /// </summary>
            public required Action<GridBlock> TransformBlock { get; init; }

            /// <summary>
            /// Map BC cell indices (oldCol,oldRow) → (newI, newJ) for use in UpdateCellIndices.
            /// Returns I (EFDC) and J (EFDC) for the new orientation.
            /// </summary>
            public required TransformIndex IndexMap { get; init; }

            /// <summary>
            /// Map a boundary face (West/East/North/South) after the transform.
            /// Applied to the open boundary faces.
            /// </summary>
            public required Func<FaceType, FaceType> FaceMap { get; init; }

            /// <summary>
            /// Remap connectors. Each connector has two cells (West/East or South/North)
            /// that must be swapped or swapped with face faces changed.
            /// </summary>
            public required Func<List<NorthSouthConnector>, List<EastWestConnector>,
                                 (List<NorthSouthConnector> ns, List<EastWestConnector> ew)> RemapConnectors { get; init; }
        }

        // ============================================================
        // SHARED TRANSFORM PIPELINE
        // ============================================================

        /// <summary>
        /// Execute a spatial transformation. This does all the work that doesn't vary
        /// between operations — the spec supplies the parameters that do.
        /// </summary>
        private void Apply(TransformSpec spec)
        {
            // ----------------------------------------------------------
            // Step 1: Build cells in target orientation
            // ----------------------------------------------------------
            var transformed = new List<Cell>();
            // Index k holds the old 0-based index of the cell that receives new ID k+1. If old
            // cell 5 is the first active cell visited, cellRemap[0] = 4.
            var cellRemap = new List<int>();
            var newCellMap = new int[spec.NewIC, spec.NewJC];

            int oldLC = _grid.LC;
            // newID counts only active cells, so new IDs run 1..count with no gaps. Every iterator
            // visits target positions row by row (new row outer, new column inner), so the new IDs
            // always follow the new grid's row-major order, whichever operation runs.
            int newID = 0;

            foreach (var (oldCol, oldRow, newCol, newRow) in spec.Iterate())
            {
                int oldID = _grid.CellMap[oldCol, oldRow];  // 1-based, or -1
                // Zero, negative IDs and IDs above the old LC all count as inactive.
                bool isActive = oldID > 0 && oldID <= oldLC;

                if (isActive)
                {
                    newID++;
                    // newCellMap holds 1-based IDs. Any position that is never written keeps the
                    // array default of 0.
                    newCellMap[newCol, newRow] = newID;

                    // The existing Cell object is changed in place rather than copied. Only its
                    // place in the list and its numbering change.
                    var cell = _grid.Cells[oldID - 1];
                    cell.ID = newID;
                    // Iterator positions are 0-based, but a cell stores 1-based Col and Row.
                    cell.Col = newCol + 1;
                    cell.Row = newRow + 1;
                    cell.Code = spec.MapCode(cell.Code);

                    spec.RemapNeighbors(cell);
                    cell.Nodes = spec.ReorderNodes(cell.Nodes);
                    // This runs after ReorderNodes so it works from the new corner order.
                    cell.ComputeDXDY();

                    // Attached objects are dropped from every moved cell, and this pipeline adds
                    // none back.
                    cell.Objects.Clear();
                    transformed.Add(cell);
                    cellRemap.Add(oldID - 1);  // 0-based old index
                }
                else if (spec.PreserveInactive)
                {
                    // Keep old sentinel for inactive positions during transpose and 90° rotations
                    newCellMap[newCol, newRow] = oldID;
                }
                // For flips, inactive positions stay as 0
            }

            // ----------------------------------------------------------
            // Step 2: Commit CellMap and update grid dimensions
            // ----------------------------------------------------------
            _grid.SetCellsAndMap(transformed, newCellMap);

            // Transpose and both rotations turn a 10-column by 4-row grid into 4 columns by 10
            // rows.
            if (spec.SwapsDimensions)
            {
                var gh = _grid.ControlData.GridHorizontal;
                int temp = gh.NumberOfColumns;
                gh.NumberOfColumns = gh.NumberOfRows;
                gh.NumberOfRows = temp;
            }

            // ----------------------------------------------------------
            // Step 3: Transform sub-systems
            // ----------------------------------------------------------
            if (_grid.Decomp != null)
                spec.TransformDecomp(_grid.Decomp);

            foreach (var block in _grid.Blocks)
                spec.TransformBlock(block);

            // ----------------------------------------------------------
            // Step 4: Update all BC cell indexes
            // ----------------------------------------------------------
            UpdateCellIndices(spec.IndexMap);

            // ----------------------------------------------------------
            // Step 5: Remap boundary face assignments
            // ----------------------------------------------------------
            var bc = _grid.Model.JsonInputData.boundary_conditions;
            // Open-boundary faces go through FaceMap. Only the four compass faces are mapped, and
            // any other value passes through.
            bc.openbc.RemapFaces(spec.FaceMap);

            // ----------------------------------------------------------
            // Step 6: Remap connectors
            // ----------------------------------------------------------
            var (newNS, newEW) = spec.RemapConnectors(_grid.NS, _grid.EW);
            // The connector lists are replaced wholesale. Flips hand back one of the two lists
            // unchanged.
            _grid.NS = newNS;
            _grid.EW = newEW;

            // Blocks are detected again only after the connector lists have been replaced.
            _grid.DetectGridBlocks();
            // This runs last and receives the old LC, after every cell, BC, face and connector
            // reference has been moved.
            _grid.CommitCellRemap(cellRemap, oldLC);
        }

        // ============================================================
        // CELL INDEX UPDATER — called after every transform
        // ============================================================

        /// <summary>
        /// Mapper from an old (I, J) to new (I, J) for a boundary condition cell.
        /// </summary>
        public delegate void TransformIndex(int oldCol, int oldRow, out int newCol, out int newRow);

        /// <summary>
        /// Map a BoundaryType after flip (e.g. West → East for horizontal flip).
        /// </summary>
        public delegate BoundaryConditions.BoundaryType BoundaryTypeMapper(BoundaryConditions.BoundaryType type);

        /// <summary>
        /// Update every spatially-referenced cell in the model after a transform.
        /// </summary>
        private void UpdateCellIndices(TransformIndex transIndex)
        {
            // Every reference passed to transIndex is a 1-based EFDC (I, J). Cells with two
            // locations map both ends with the same mapping, one call per end.
            var m = _grid.Model;

            // Level BC cells
            foreach (var group in m.BoundaryConditionRepository.BcGroupLevel)
            {
                foreach (var cell in group.Cells)
                {
                    transIndex(cell.Options.column_idx, cell.Options.row_idx, out int newCol, out int newRow);
                    cell.SetCellIndices(m, newCol, newRow);
                }
            }

            // Point source BC cells
            foreach (var group in m.BoundaryConditionRepository.BcGroupPointSource)
            {
                foreach (var cell in group.Cells)
                {
                    transIndex(cell.Options.column_idx, cell.Options.row_idx, out int newCol, out int newRow);
                    cell.SetCellIndices(m, newCol, newRow);
                }
            }

            // Withdrawal/Return BC cells
            foreach (var group in m.BoundaryConditionRepository.BcGroupWR)
            {
                foreach (var cell in group.Cells)
                {
                    transIndex(cell.Options.Withdrawal.column_idx, cell.Options.Withdrawal.row_idx, out int wd_newCol, out int wd_newRow);
                    transIndex(cell.Options.Return.column_idx, cell.Options.Return.row_idx, out int ret_newCol, out int ret_newRow);
                    cell.SetCellIndices(m, wd_newCol, wd_newRow, ret_newCol, ret_newRow);
                }
            }

            // Structure BC cells
            foreach (var group in m.BoundaryConditionRepository.BcGroupStruct)
            {
                foreach (var cell in group.Cells)
                {
                    transIndex(cell.Options.column_idx, cell.Options.row_idx, out int up_newCol,   out int up_newRow);
                    transIndex(cell.Options.Downstream.Column, cell.Options.Downstream.Row, out int dwn_newCol, out int dwn_newRow);
                    cell.SetCellIndices(m, up_newCol, up_newRow, dwn_newCol, dwn_newRow);
                }
            }

            // Jet/Plume BC cells
            foreach (var group in m.BoundaryConditionRepository.BcGroupJet)
            {
                foreach (var cell in group.Cells)
                {
                    transIndex(cell.Options.Withdrawal.Column, cell.Options.Withdrawal.Row, out int Disc2Up_newCol, out int Disc2Up_newRow);
                    transIndex(cell.Options.column_idx, cell.Options.row_idx, out int Disc2Dwn_newCol, out int Disc2Dwn_newRow);

                    cell.SetCellIndices(m, 
                        Disc2Up_newCol, Disc2Up_newRow, 
                        Disc2Dwn_newCol, Disc2Dwn_newRow);
                }
            }

            // Water Quality BC cells
            if (m.WQModule != null)
            {
                var bc = m.WQModule;
                foreach (var cell in bc.bcCells)
                {
                    // WQ boundary cells are remapped only when a WQ module exists.
                    transIndex(cell.IWQCB, cell.JWQCB, out int newCol, out int newRow);
                    cell.SetCellIndices(newCol, newRow); ;
                }
            }

            // Station cells (cal_ts.inp, cal_cp.inp, cal_hf.inp, etc.)
            foreach (var s in m.CalTS)
            {
                // Station lists are remapped one by one with the same mapping. A station type
                // missing from these loops would keep its old indices.
                transIndex(s.I, s.J, out int newCol, out int newRow);
                s.SetCellIndices(newCol, newRow);
            }
            foreach (var s in m.CalCP)
            {
                transIndex(s.I, s.J, out int newCol, out int newRow);
                s.SetCellIndices(newCol, newRow);
            }
            foreach (var s in m.CalHF)
            {
                transIndex(s.I, s.J, out int newCol, out int newRow);
                s.SetCellIndices(newCol, newRow);
            }
            foreach (var s in m.CalVP)
            {
                transIndex(s.I, s.J, out int newCol, out int newRow);
                s.SetCellIndices(newCol, newRow);
            }
            foreach (var s in m.CalFlux)
            {
                transIndex(s.I, s.J, out int newCol, out int newRow);
                s.SetCellIndices(newCol, newRow);
            }
            foreach (var s in m.CalTrack)
            {
                transIndex(s.I, s.J, out int newCol, out int newRow);
                s.SetCellIndices(newCol, newRow);
            }
        }

        // ============================================================
        // OPERATION BUILDERS
        // ============================================================
        //
        // Each builder returns a TransformSpec. The spec captures the
        // two independent axes that parameterise the transform:
        //
        //   1) Index map:     (oldCol, oldRow) → (newCol, newRow)
        //   2) Neighbour map: (North, South, East, West) → new assignment
        //
        // Boundary codes, faces, connectors, nodes, and decomposition
        // are all derived from these two axes.
        //
        // Coordinate convention: UTM Y = +North = higher Row = +Y on screen.
        // EFDC Row = J index (1-based). Row=1 is bottom (South edge).
        //
        // Node array order:
        //   [0] = SW (West, South)
        //   [1] = SE (East, South)
        //   [2] = NE (East, North)
        //   [3] = NW (West, North)

        // ----- FlipI: mirror horizontally (I axis) -----

        private TransformSpec BuildFlipI()
        {
            // IC and JC are copied here, before Apply replaces the map. The closures below keep
            // these old sizes even after _grid changes, and IndexMap runs only after
            // SetCellsAndMap.
            int IC = _grid.IC; int JC = _grid.JC;

            // Codes 1 and 4 swap, and so do 2 and 3. Any other code passes through unchanged.
            // Applying FlipI twice restores both codes and indices.
            return new TransformSpec
            {
                NewIC = IC,
                NewJC = JC,
                Iterate = () => IterateFlipI(IC, JC),
                MapCode = code => code switch
                {
                    3 => 2,
                    4 => 1,
                    1 => 4,
                    2 => 3,
                    _ => code
                },
                RemapNeighbors = cell =>
                {
                    (cell.East, cell.West) = (cell.West, cell.East);
                    (cell.NorthEast, cell.NorthWest) = (cell.NorthWest, cell.NorthEast);
                    (cell.SouthEast, cell.SouthWest) = (cell.SouthWest, cell.SouthEast);
                },
                // [SW, SE, NE, NW] → [NW, NE, SE, SW]
                ReorderNodes = nodes =>
                                 [
                                    nodes[3], nodes[2], nodes[1], nodes[0]
                                ],
                IndexMap = (int oldCol, int oldRow,
                                 out int newCol, out int newRow) =>
                {
                    // 1-based mirror. With IC=10, column 1 becomes 10 and column 10 becomes 1,
                    // while the row is kept.
                    newCol = IC - oldCol + 1;
                    newRow = oldRow;
                },
                FaceMap = f => f == FaceType.EAST
                    ? FaceType.WEST
                    : f == FaceType.WEST
                        ? FaceType.EAST
                        : f,
                TransformDecomp = d => d.FlipI(),
                TransformBlock = b => b.FlipI(),
                RemapConnectors = (ns, ew) =>
                {
                    var newEW = new List<EastWestConnector>();
                    // Each east–west connector is rebuilt from its two cells, and the north–south
                    // list is returned as is.
                    foreach (var c in ew)
                        newEW.Add(new EastWestConnector(c.West, c.East));
                    return (ns, newEW);
                }
            };
        }

        // ----- FlipJ: mirror vertically (J axis) -----

        private TransformSpec BuildFlipJ()
        {
            int IC = _grid.IC; int JC = _grid.JC;

            // Codes 1 and 2 swap, and so do 3 and 4. Any other code passes through unchanged.
            // Applying FlipJ twice restores both codes and indices.
            return new TransformSpec
            {
                NewIC = IC,
                NewJC = JC,
                Iterate = () => IterateFlipJ(IC, JC),
                MapCode = code => code switch
                {
                    3 => 4,
                    4 => 3,
                    1 => 2,
                    2 => 1,
                    _ => code
                },
                RemapNeighbors = cell =>
                {
                    (cell.North, cell.South) = (cell.South, cell.North);
                    (cell.NorthEast, cell.SouthEast) = (cell.SouthEast, cell.NorthEast);
                    (cell.NorthWest, cell.SouthWest) = (cell.SouthWest, cell.NorthWest);
                },
                // [SW, SE, NE, NW] → [SE, SW, NW, NE]
                ReorderNodes = nodes => [
                        nodes[1], nodes[0], nodes[3], nodes[2]
                    ],
                IndexMap = (int oldCol, int oldRow, out int newCol, out int newRow) =>
                {
                    newCol = oldCol;
                    // 1-based mirror. With JC=8, row 1 becomes 8 and row 8 becomes 1, while the
                    // column is kept.
                    newRow = JC - oldRow + 1;
                },
                FaceMap = f => f switch
                {
                    FaceType.NORTH => FaceType.SOUTH,
                    FaceType.SOUTH => FaceType.NORTH,
                    _ => f
                },
                TransformDecomp = d => d.FlipJ(),
                TransformBlock = b => b.FlipJ(),
                RemapConnectors = (ns, ew) =>
                {
                    var newNS = new List<NorthSouthConnector>();
                    // Each north–south connector is rebuilt from its two cells, and the east–west
                    // list is returned as is.
                    foreach (var c in ns)
                        newNS.Add(new NorthSouthConnector(c.South, c.North));
                    return (newNS, ew);
                }
            };
        }

        // ----- TransposeIJ: swap row/column axes (main diagonal flip) -----

        private TransformSpec BuildTransposeIJ()
        {
            // The old sizes are captured before Apply runs, so the closures still see the
            // pre-transpose IC and JC.
            int oldIC = _grid.IC;
            int oldJC = _grid.JC;

            // Codes 2 and 4 swap, 1 and 3 stay, and any other code passes through. Applying the
            // transpose twice restores the grid.
            return new TransformSpec
            {
                NewIC = oldJC,
                NewJC = oldIC,
                Iterate = () => IterateTranspose(oldIC, oldJC),
                PreserveInactive = true,
                SwapsDimensions = true,
                MapCode = code => code switch
                {
                    3 => 3,
                    4 => 2,
                    1 => 1,
                    2 => 4,
                    _ => code
                },
                RemapNeighbors = cell =>
                {
                    // North↔East   South↔West
                    (cell.North, cell.East) = (cell.East, cell.North);
                    (cell.South, cell.West) = (cell.West, cell.South);
                    // Swap diagonals: NW↔SE (NE and SW stay)
                    (cell.NorthWest, cell.SouthEast) = (cell.SouthEast, cell.NorthWest);
                },
                // Old: [old_SW, old_SE, old_NE, old_NW] → New: [old_SW, old_NW, old_NE, old_SE]
                ReorderNodes = nodes => [
                        nodes[0], nodes[3], nodes[2], nodes[1]
                    ],
                IndexMap = (int oldCol, int oldRow, out int newCol, out int newRow) =>
                {
                    // A 1-based swap. Old (3, 7) becomes (7, 3).
                    newCol = oldRow;
                    newRow = oldCol;
                },
                FaceMap = f => f switch
                {
                    FaceType.NORTH => FaceType.EAST,
                    FaceType.SOUTH => FaceType.WEST,
                    FaceType.EAST  => FaceType.NORTH,
                    FaceType.WEST  => FaceType.SOUTH,
                    _ => f
                },
                TransformDecomp = d => d.TransposeIJ(),
                TransformBlock = b => b.TransposeIJ(),
                RemapConnectors = (ns, ew) =>
                {
                    var newNS = new List<NorthSouthConnector>();
                    var newEW = new List<EastWestConnector>();
                    // North–south connectors become east–west ones, and east–west connectors
                    // become north–south ones.
                    foreach (var c in ns)
                        newEW.Add(new EastWestConnector(c.North, c.South));
                    foreach (var c in ew)
                        newNS.Add(new NorthSouthConnector(c.East, c.West));
                    return (newNS, newEW);
                }
            };
        }

        // ----- RotateCW: 90° clockwise -----

        private TransformSpec BuildRotateCW()
        {
            // The old sizes are captured before Apply runs. newJC equals oldIC, and IndexMap
            // relies on that after the grid has already been resized.
            int oldIC = _grid.IC;
            int oldJC = _grid.JC;
            int newIC = oldJC;
            int newJC = oldIC;

            // Codes cycle 1→2→3→4→1, and other codes pass through. Four clockwise turns bring
            // every code back.
            return new TransformSpec
            {
                NewIC = newIC,
                NewJC = newJC,
                Iterate = () => IterateRotateCW(newIC, newJC),
                PreserveInactive = true,
                SwapsDimensions = true,
                MapCode = code => code switch
                {
                    3 => 4,
                    4 => 1,
                    1 => 2,
                    2 => 3,
                    _ => code
                },
                // CW: North←East, South←West, East←South, West←North
                RemapNeighbors = cell =>
                {
                    (cell.North, cell.East, cell.South, cell.West) =
                        (cell.East, cell.South, cell.West, cell.North);
                    (cell.NorthEast, cell.NorthWest, cell.SouthEast, cell.SouthWest) =
                        (cell.SouthEast, cell.NorthEast, cell.SouthWest, cell.NorthWest);
                },
                // [SW,SE,NE,NW] → [SE,NE,NW,SW]
                // Each corner moves one position:
                //   newSW ← oldSE,  newSE ← oldNE,  newNE ← oldNW,  newNW ← oldSW
                ReorderNodes = nodes => [
                        nodes[1], nodes[2], nodes[3], nodes[0]
                    ],
                IndexMap = (int oldCol, int oldRow, out int newCol, out int newRow) =>
                {
                    // newJC is the old IC. With old IC=10 and JC=4, old (1,1) goes to (1,10) and
                    // old (10,4) goes to (4,1).
                    newCol = oldRow;
                    newRow = newJC - oldCol + 1;
                },
                FaceMap = f => f switch
                {
                    FaceType.WEST  => FaceType.NORTH,
                    FaceType.SOUTH => FaceType.WEST,
                    FaceType.EAST  => FaceType.SOUTH,
                    FaceType.NORTH => FaceType.EAST,
                    _ => f
                },
                TransformDecomp = d => d.RotateCW(),
                TransformBlock = b => b.RotateCW(),
                RemapConnectors = (ns, ew) =>
                {
                    var newNS = new List<NorthSouthConnector>();
                    var newEW = new List<EastWestConnector>();
                    // The axes trade places, so north–south connectors become east–west ones and
                    // the reverse.
                    foreach (var c in ns)
                        newEW.Add(new EastWestConnector(c.North, c.South));
                    foreach (var c in ew)
                        newNS.Add(new NorthSouthConnector(c.West, c.East));
                    return (newNS, newEW);
                }
            };
        }

        // ----- RotateCCW: 90° counter-clockwise -----

        private TransformSpec BuildRotateCCW()
        {
            // The old sizes are captured before Apply runs. newIC equals oldJC, and IndexMap
            // relies on that after the grid has already been resized.
            int oldIC = _grid.IC;
            int oldJC = _grid.JC;
            int newIC = oldJC;
            int newJC = oldIC;

            // Codes cycle 1→4→3→2→1, the reverse of RotateCW, so one turn each way restores the
            // codes.
            return new TransformSpec
            {
                NewIC = newIC,
                NewJC = newJC,
                Iterate = () => IterateRotateCCW(newIC, newJC),
                PreserveInactive = true,
                SwapsDimensions = true,
                MapCode = code => code switch
                {
                    3 => 2,
                    4 => 3,
                    1 => 4,
                    2 => 1,
                    _ => code
                },
                // CCW: North←West, South←East, East←North, West←South
                RemapNeighbors = cell =>
                {
                    (cell.North, cell.East, cell.South, cell.West) =
                        (cell.West, cell.North, cell.East, cell.South);
                    (cell.NorthEast, cell.NorthWest, cell.SouthEast, cell.SouthWest) =
                        (cell.NorthWest, cell.SouthWest, cell.NorthEast, cell.SouthEast);
                },
                // [SW,SE,NE,NW] → [NW,SW,SE,NE]
                ReorderNodes = nodes => [
                        nodes[3], nodes[0], nodes[1], nodes[2]
                    ],
                IndexMap = (int oldCol, int oldRow, out int newCol, out int newRow) =>
                {
                    // newIC is the old JC. With old IC=10 and JC=4, old (1,1) goes to (4,1) and
                    // old (10,4) goes to (1,10).
                    newCol = newIC - oldRow + 1;
                    newRow = oldCol;
                    LimitedLogger.Log("{0},{1} -> {2},{3}", oldCol, oldRow, newCol, newRow);
                },
                FaceMap = f => f switch
                {
                    FaceType.WEST  => FaceType.SOUTH,
                    FaceType.SOUTH => FaceType.EAST,
                    FaceType.EAST  => FaceType.NORTH,
                    FaceType.NORTH => FaceType.WEST,
                    _ => f
                },
                TransformDecomp = d => d.RotateCCW(),
                TransformBlock = b => b.RotateCCW(),
                RemapConnectors = (ns, ew) =>
                {
                    var newNS = new List<NorthSouthConnector>();
                    var newEW = new List<EastWestConnector>();
                    // The axes trade places, so north–south connectors become east–west ones and
                    // the reverse.
                    foreach (var c in ns)
                        newEW.Add(new EastWestConnector(c.South, c.North));
                    foreach (var c in ew)
                        newNS.Add(new NorthSouthConnector(c.East, c.West));
                    return (newNS, newEW);
                }
            };
        }

        // ============================================================
        // INDEX ITERATORS — one per operation
        // ============================================================

        /// <summary>
        /// FlipI: iterate old cells j=0..JC-1, i=IC-1..0.
        /// Old column IC-1 → new column 0, Old column 0 → new column IC-1.
        /// </summary>
        private static IEnumerable<(int oldCol, int oldRow, int newCol, int newRow)>
            IterateFlipI(int IC, int JC)
        {
            // Old columns are walked from high to low so the new column rises 0..IC-1, which keeps
            // IDs in new row-major order.
            for (int j = 0; j < JC; j++)
                for (int i = IC - 1; i >= 0; i--)
                    yield return (i, j, IC - 1 - i, j);
        }

        /// <summary>
        /// FlipJ: iterate old cells j=JC-1..0, i=0..IC-1.
        /// Old row JC-1 → new row 0, old row 0 → new row JC-1.
        /// </summary>
        private static IEnumerable<(int oldCol, int oldRow, int newCol, int newRow)>
            IterateFlipJ(int IC, int JC)
        {
            // Old rows are walked from top to bottom so the new row rises 0..JC-1, which keeps IDs
            // in new row-major order.
            for (int j = JC - 1; j >= 0; j--)
                for (int i = 0; i < IC; i++)
                    yield return (i, j, i, JC - 1 - j);
        }

        /// <summary>
        /// TransposeIJ: swap rows and columns. No reordering. Diagonal axis: main.
        /// Old[i,j] → New[j,i] where newIC = oldJC, newJC = oldIC.
        /// </summary>
        private static IEnumerable<(int oldCol, int oldRow, int newCol, int newRow)>
            IterateTranspose(int oldIC, int oldJC)
        {
            // The outer loop runs over old columns, which become the new rows. The inner loop runs
            // over old rows, which become the new columns.
            for (int j = 0; j < oldIC; j++)
                for (int i = 0; i < oldJC; i++)
                    yield return (j, i, i, j);
        }

        /// <summary>
        /// RotateCW: iterate new cells j=0..newJC-1, i=0..newIC-1.
        /// For new row j, the source old column = newJC-j-1, and old row = i.
        /// Old[newJC-j-1, i] → New[i, j]
        /// </summary>
        private static IEnumerable<(int oldCol, int oldRow, int newCol, int newRow)>
            IterateRotateCW(int newIC, int newJC)
        {
            for (int j = 0; j < newJC; j++)
            {
                // With newJC=10, new row 0 takes old column 9, so the east column becomes the
                // bottom row.
                int oldCol = newJC - j - 1;
                for (int i = 0; i < newIC; i++)
                {
                    int oldRow = i;
                    yield return (oldCol, oldRow, i, j);
                }
            }
        }

        /// <summary>
        /// RotateCCW: iterate new cells j=0..newJC-1, i=0..newIC-1.
        /// For new row j, the source old column = j, and old row = newIC-i-1.
        /// Old[j, newIC-i-1] → New[i, j]
        /// </summary>
        private static IEnumerable<(int oldCol, int oldRow, int newCol, int newRow)>
            IterateRotateCCW(int newIC, int newJC)
        {
            for (int j = 0; j < newJC; j++)
            {
                // New row j takes old column j, so the west column becomes the bottom row.
                int oldCol = j;
                for (int i = 0; i < newIC; i++)
                {
                    // With newIC=4, new column 0 takes old row 3, so the top old row becomes the
                    // west column.
                    int oldRow = newIC - i - 1;
                    yield return (oldCol, oldRow, i, j);
                }
            }
        }
    }
}
