/*
 * Exports the grid's geometry and connectivity as a set of fixed-name EFDC text inputs, with
 * ReadProjection as the reverse step for model.prj. WriteToFiles drives the export. It validates
 * the cell map, then writes the cell maps, cell sizes, centroids, corners and projection. Next
 * come optional layer, mask, blocking and connection outputs, chosen by the grid's flags, and
 * finally a default decomp.jnp if none exists. Most writers stop at once when IsReady is false and
 * choose a header layout from the input format, EEMS85 or the newer one. Every writer catches its
 * own exceptions and reports them through ShowReadWriteFileError, so one failed output does not
 * stop the rest. WriteCellMap calls SetIJCT, which rewrites m_CellMap in place to mark walls, so
 * anything that reads that map after cell.inp sees the rewritten values.
 */
using EVRALIX.Common;
using EVRALIX.EFDC.BoundaryConditions;
using ProjNet.CoordinateSystems;
using System;
using System.IO;
using System.Linq;

namespace EVRALIX.EFDC
{
    public partial class Grid
    {
        /// <summary>
        /// Output names are fixed and joined to strPath. Optional outputs depend on flags already
        /// set on the grid: IGRIDV for layers, ISMASK for masks, NBLOCKED for layer blocking and
        /// ISPGNS for connections. Exceptions are not caught here, but each writer catches its own,
        /// so a failing output does not stop the ones after it.
        /// </summary>
        public void WriteToFiles(Model model, string strPath, IODiagnostic diag, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            // Sub-folder for diagnostic output. It is only created further down, when the SGZ
            // layer outputs are written.
            string subPath = Path.Combine(strPath, "#analysis\\");

            // Runs before every writer, so the cell map they all read has been checked first.
            CheckCellMap();

            // This must run before the other writers that follow. It calls SetIJCT, which turns
            // empty positions next to cells into -9 walls inside m_CellMap, and that change
            // persists after the call.
            WriteCellMap(model, Path.Combine(strPath, "cell.inp"), diag, fileFormat);
            WriteCelllLT(model, Path.Combine(strPath, "celllt.inp"), diag, fileFormat);

            // The vegetation column in dxdy.inp depends on the hydro module's ISVEG, so it is
            // passed in here.
            WriteDxDy(model.HydroModule.ISVEG, Path.Combine(strPath, "dxdy.inp"), diag, fileFormat);
            WriteLxLy(Path.Combine(strPath, "lxly.inp"), diag, fileFormat);
            WriteCorners(Path.Combine(strPath, "corners.inp"), diag, fileFormat);
            // Writes model.prj only when a coordinate system is set; otherwise nothing is written
            // and any existing model.prj is left alone.
            WriteProjection(strPath);

            // The SGZ layer input and its .dia copy are written only when IGRIDV is positive; the
            // .dia goes into the #analysis folder, which must exist before the writer opens it.
            if (IGRIDV > 0)
            {
                CommonLib.CreateDirectory(subPath);
                WriteSGZLayers(Path.Combine(strPath, "sgzlayer.inp"), diag, fileFormat);
                WriteSGZLayersDIA(Path.Combine(subPath, "sgzlayer.dia"), diag);
            }

            if (ISMASK > 0)
            {
                WriteMasks(Path.Combine(strPath, "mask.inp"), diag, fileFormat);
            }

            if (NBLOCKED > 0)
            {
                WriteBlocking(Path.Combine(strPath, "layermask.inp"), diag, fileFormat);
            }

            // ISPGNS selects the connection outputs: 1 gives north-south only, 2 gives east-west
            // only, 3 gives both, and 0 or any other value gives neither.
            if (ISPGNS == 1 || ISPGNS == 3)
            {   // North / South Connections
                WriteNSConnections(Path.Combine(strPath, "mappgns.inp"), diag, fileFormat);
            }

            if (ISPGNS == 2 || ISPGNS == 3)
            {   // East / West Connections
                WriteEWConnections(Path.Combine(strPath, "mappgew.inp"), diag, fileFormat);
            }

            string decompPath = Path.Combine(strPath, "decomp.jnp");
            // Reached only when decomp.jnp is absent, so an existing decomposition in that folder
            // is never replaced here. The default is saved under a lower-cased path like the other
            // outputs.
            if (!File.Exists(decompPath))
            {   // create a default decomp.jnp for the most efficient run time
                UpdateDecomp(null);
                DecompInput.SaveJSON(Decomp, MpiGraph, decompPath.ToLower());
            }
        }

        /// <summary>
        /// Sets whether each cell is active (IJ) or closed (CT) for .EFDC projects
        /// </summary>
        /// <param name="model"></param>
        private void SetIJCT(Model model)
        {
            // Three row-by-row passes (j outer, i inner) over m_CellMap. Pass one marks empty
            // positions touching a cell as -9. Pass two marks void positions touching those as
            // temporary -99. Pass three folds every negative value back to -9. A map value counts
            // as a cell only when it lies in 1..m_CelCnt; it indexes m_Cells one-based (k - 1),
            // and k is reused for every neighbour lookup.
            int k = 0;
            int count = 0;

            // first set whether cell is a wall
            for (int j = 0; j < m_RowCnt; j++)
            {
                for (int i = 0; i < m_ColCnt; i++)
                {
                    k = m_CellMap[i, j];

                    // Zero, negative and out-of-range values all give null here, so they are
                    // handled as empty positions.
                    Cell T = k > 0 && k <= m_CelCnt ? m_Cells[k - 1] : null;

                    // This pass overwrites m_CellMap as it scans, so neighbours already visited
                    // may now hold -9 or 0. Because only values in 1..m_CelCnt become cells, those
                    // rewritten positions are never mistaken for cells, and walls are decided from
                    // real cells only.
                    if (T == null)
                    {   // no cell here (but check boundaries)
                        Cell S = null;
                        Cell N = null;
                        Cell E = null;
                        Cell W = null;

                        // Each neighbour lookup is bounds-guarded so edge positions never index
                        // outside the m_ColCnt by m_RowCnt array; j + 1 is north and i + 1 is
                        // east.
                        if (j < m_RowCnt - 1)
                        {   // is there a cell to the north?
                            k = m_CellMap[i, j + 1];
                            if (k > 0 && k <= m_CelCnt)
                            {
                                N = m_Cells[k - 1];
                            }
                        }

                        if (j > 0)
                        {   // is there a cell to the south?
                            k = m_CellMap[i, j - 1];
                            if (k > 0 && k <= m_CelCnt)
                            {
                                S = m_Cells[k - 1];
                            }
                        }

                        if (i < m_ColCnt - 1)
                        {   // is there a cell to the east?
                            k = m_CellMap[i + 1, j];
                            if (k > 0 && k <= m_CelCnt)
                            {
                                E = m_Cells[k - 1];
                            }
                        }

                        if (i > 0)
                        {   // is there a cell to the west?
                            k = m_CellMap[i - 1, j];
                            if (k > 0 && k <= m_CelCnt)
                            {
                                W = m_Cells[k - 1];
                            }
                        }

                        // Diagonal neighbours are collected separately because a position that
                        // touches a cell only at a corner is also made a wall.
                        Cell NE = null;
                        Cell NW = null;
                        Cell SW = null;
                        Cell SE = null;

                        if (i < m_ColCnt - 1 && j < m_RowCnt - 1)
                        {   // is there a cell to the northeast?
                            k = m_CellMap[i + 1, j + 1];
                            if (k > 0 && k <= m_CelCnt)
                            {
                                NE = m_Cells[k - 1];
                            }
                        }

                        if (i > 0 && j < m_RowCnt - 1)
                        {   // is there a cell to the northwest?
                            k = m_CellMap[i - 1, j + 1];
                            if (k > 0 && k <= m_CelCnt)
                            {
                                NW = m_Cells[k - 1];
                            }
                        }

                        if (j > 0 && i < m_ColCnt - 1)
                        {   // is there a cell to the southeast?
                            k = m_CellMap[i + 1, j - 1];
                            if (k > 0 && k <= m_CelCnt)
                            {
                                SE = m_Cells[k - 1];
                            }
                        }

                        if (j > 0 && i > 0)
                        {   // is there a cell to the southwest?
                            k = m_CellMap[i - 1, j - 1];
                            if (k > 0 && k <= m_CelCnt)
                            {
                                SW = m_Cells[k - 1];
                            }
                        }

                        // Any of the eight neighbours being a cell makes this position a wall.
                        // Example: an empty position with a cell only to its northeast fails the
                        // first test and passes the second, so it still becomes -9.
                        if (W != null || E != null || N != null || S != null)
                        {   // adjacent to a cell, so this is a wall
                            //       N
                            //   W   x   E
                            //       S
                            //     NW   NE
                            //       x
                            //     SW   SE
                            m_CellMap[i, j] = -9;
                        }
                        else if ((NW != null || NE != null || SW != null || SE != null) && W == null && E == null && N == null && S == null)
                        {   // this is a wall
                            m_CellMap[i, j] = -9;
                        }
                        else
                        {   // this is a completely independent cell surrounded by void
                            // With no cell in any of the eight directions the position becomes 0.
                            // That includes positions that held an out-of-range index, so after
                            // this pass the map holds only cell indices, -9 and 0.
                            m_CellMap[i, j] = 0;
                        }
                    }
                    else
                    {
                        // for a one cell model
                        if (m_CellMap[i, j] == 0)
                        {
                            m_CellMap[i, j] = 5;
                        }

                        count++;
                    }
                }
            }

            // now we know exactly where walls are, so loop through the matrix again
            // and set walls to -99, so subsequent checks won't see falsely see walls
            for (int j = 0; j < m_RowCnt; j++)
            {
                // Example of the combined effect: a lone cell at (5,5) gets walls at every
                // position from (4,4) to (6,6) in pass one, and a second ring from (3,3) to (7,7)
                // in this pass. Positions three steps away stay 0, because the -99 markers are not
                // tested as walls.
                for (int i = 0; i < m_ColCnt; i++)
                {
                    // Only void positions are examined; cell indices and first-ring walls are
                    // never changed by this pass.
                    if (m_CellMap[i, j] == 0)
                    {
                        // Interior positions test all eight neighbours for a first-ring wall,
                        // orthogonal ones first, then diagonals.
                        if (i > 0 && i < m_ColCnt - 1 && j > 0 && j < m_RowCnt - 1)
                        {   // interior cell, check N,S,E,W
                            if (m_CellMap[i - 1, j] == -9 || m_CellMap[i + 1, j] == -9 ||
                                m_CellMap[i, j + 1] == -9 || m_CellMap[i, j - 1] == -9)
                            {
                                m_CellMap[i, j] = -99;
                            }
                            else if (m_CellMap[i - 1, j - 1] == -9 || m_CellMap[i - 1, j + 1] == -9 ||
                                m_CellMap[i + 1, j + 1] == -9 || m_CellMap[i + 1, j - 1] == -9)
                            {
                                m_CellMap[i, j] = -99;
                            }
                        }
                        else
                        {
                            // Edge positions only look one step inward along each axis: the west
                            // and east edges test their inner horizontal neighbour, and the south
                            // and north edges their inner vertical neighbour. Corners test both
                            // directions; no diagonals are tested here.
                            if (i == 0 && m_CellMap[i + 1, j] == -9)
                            {
                                m_CellMap[i, j] = -99;
                            }
                            else if (i == m_ColCnt - 1 && m_CellMap[i - 1, j] == -9)
                            {
                                m_CellMap[i, j] = -99;
                            }

                            if (j == 0 && m_CellMap[i, j + 1] == -9)
                            {
                                m_CellMap[i, j] = -99;
                            }
                            else if (j == m_RowCnt - 1 && m_CellMap[i, j - 1] == -9)
                            {
                                m_CellMap[i, j] = -99;
                            }
                        }
                    }
                }
            }

            // now change the values back to -9 (i.e., wall)
            for (int j = 0; j < m_RowCnt; j++)
            {
                for (int i = 0; i < m_ColCnt; i++)
                {
                    // Folds the -99 markers back to -9; any other negative value is also set to
                    // -9, so walls end up with a single code.
                    if (m_CellMap[i, j] == -99 || m_CellMap[i, j] < 0)
                    {   // change -99 to -9
                        m_CellMap[i, j] = -9;
                    }
                }
            }
        }

        /// <summary>
        /// Writes CELL.INP in the EFDC Explorer (*.efdc) CAT format
        /// </summary>
        /// <param name="fileName"></param>
        private void WriteCellMap(Model model, string fileName, IODiagnostic diag, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            // Nothing is written, not even an empty output, while the grid is not ready.
            if (!IsReady)
            {
                return;
            }

            Console.WriteLine("Writing {0} ...", "cell.inp");

            try
            {
                // ToLower lowers the whole path, directory included, which matters on
                // case-sensitive file systems; the other writers use the same pattern.
                using (StreamWriter sw = new StreamWriter(fileName.ToLower()))
                {
                    if (fileFormat == Constants.Enums.InputFormat.EEMS85)
                    {
                        sw.WriteLine("C Cell.inp file,  {0} columns and  {1} rows ", IC, JC);
                    }
                    else
                    {
                        sw.WriteLine("C {0} - CELL MAP, {1} COLUMNS AND {2} ROWS - Version: {3}", "cell.inp", IC, JC, EFDC_Data.Version);
                    }

                    sw.WriteLine("C Project: " + model.ProjectTitle);


                    // Both ruler lines start with a five-character prefix that matches the
                    // row-label width below, so the nth character of a map row falls under column
                    // n. Example with IC = 25: the first ruler prints tens labels 1 and 2,
                    // right-aligned in 10-character fields that end over columns 10 and 20.
                    sw.Write("C    ");
                    for (int i = 0; i < IC / 10; i++)
                    {
                        sw.Write(" {0,9:D}", i + 1);
                    }
                    sw.WriteLine();

                    sw.Write("C    ");
                    for (int i = 0; i < IC / 10; i++)
                    {
                        sw.Write("1234567890");
                    }
                    // Example with IC = 25: two full copies of 1234567890, then the first IC % 10
                    // = 5 digits, 25 characters in all. When IC is a multiple of 10 the substring
                    // is empty.
                    sw.WriteLine("1234567890".Substring(0, IC % 10));

                    // Update the .EFDC status for each cell to determine what it is (-9, 0, 5)
                    SetIJCT(model);

                    // 1 - 640 defines the number of columns which can be written per column
                    for (int k = 1; k <= IC; k += 640)
                    {
                        // SetIJCT has already rewritten m_CellMap at this point, after the header
                        // and before any row. Columns are then written in blocks of at most 640,
                        // each block holding every row. Example: IC = 1500 gives blocks 1-640,
                        // 641-1280 and 1281-1500, stacked one after another.
                        int iStart, iEnd;
                        iStart = k;
                        iEnd = k + 640 - 1;
                        if (iEnd > IC)
                        {
                            iEnd = IC;
                        }

                        // Rows run from JC down to 1, so the highest row comes first. The label is
                        // four digits plus a space when JC exceeds 999, otherwise three digits
                        // plus two spaces; both take five characters, matching the ruler prefix.
                        for (int j = JC; j > 0; j--)
                        {
                            if (JC > 999)
                            {
                                sw.Write("{0,4:D} ", j);
                            }
                            else
                            {
                                sw.Write("{0,3:D}  ", j);
                            }

                            for (int i = iStart; i <= iEnd; i++)
                            {
                                // Codes are written back to back with no separator between
                                // positions.
                                sw.Write("{0}", Code(i, j));
                            }
                            sw.WriteLine();
                        }
                    }

                    sw.Close();
                }
            }
            catch (Exception ex)
            {
                // Any exception in the block, including one raised inside SetIJCT, is reported
                // here instead of propagating to WriteToFiles.
                EVRALIX.Common.CommonLib.ShowReadWriteFileError(fileName, ex, true);
            }
        }

        /// <summary>
        /// Writes the Boundary Condition input files for the LAT grid formats - CELLLT.INP
        /// </summary>
        /// <param name="fileName"></param>
        private void WriteCelllLT(Model model, string fileName, IODiagnostic diag, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            if (!IsReady)
            {
                return;
            }

            Console.WriteLine("Writing {0} ...", "celllt.inp");

            try
            {
                // Create a new file     
                using (StreamWriter sw = new StreamWriter(fileName.ToLower()))
                {
                    if (fileFormat == Constants.Enums.InputFormat.EEMS85)
                    {
                        sw.WriteLine("C CellLT.inp file,  {0} columns and  {1} rows ", IC, JC);
                    }
                    else
                    {
                        sw.WriteLine("C {0} - CELL MAP, {1} COLUMNS AND {2} ROWS - Version: {3}", "celllt.inp", IC, JC, EFDC_Data.Version);
                    }

                    sw.WriteLine("C Project: " + model.ProjectTitle);
                    // This tens ruler is a fixed string covering 100 columns, while the digit
                    // ruler below is still built from IC.
                    sw.WriteLine("C             1         2         3         4         5         6         7         8         9         0");

                    sw.Write("C    ");
                    for (int i = 0; i < IC / 10; i++)
                    {
                        sw.Write("1234567890");
                    }
                    sw.WriteLine("1234567890".Substring(0, IC % 10));

                    // 1 - 640 defines the number of columns which can be written per column
                    bool isIBQ = false;

                    // Same 640-column blocks, top-down row order and five-character row labels as
                    // cell.inp, so the two maps line up position for position.
                    for (int k = 1; k <= IC; k += 640)
                    {
                        int iStart, iEnd;
                        iStart = k;
                        iEnd = k + 640 - 1;
                        if (iEnd > IC)
                        {
                            iEnd = IC;
                        }

                        for (int j = JC; j > 0; j--)
                        {
                            if (JC > 999)
                            {
                                sw.Write("{0,4:D} ", j);
                            }
                            else
                            {
                                sw.Write("{0,3:D}  ", j);
                            }

                            for (int i = iStart; i <= iEnd; i++)
                            {
                                isIBQ = false;

                                // A position is written as 8 when it matches any level-boundary
                                // cell (IBBC, JBBC) in any BcGroupLevel group; otherwise it gets
                                // the same Code(i, j) as cell.inp. The break only leaves the inner
                                // loop, so later groups are still scanned, but they cannot clear
                                // the flag. The work grows with grid size times the number of
                                // boundary cells.
                                foreach (BoundaryGroup bcGroup in model.BcGroupLevel)
                                {
                                    foreach (BcLevelCell A in bcGroup.Cells)
                                    {
                                        if (i == A.IBBC && j == A.JBBC)
                                        {
                                            isIBQ = true;
                                            break;
                                        }
                                    }
                                }

                                if (isIBQ)
                                {
                                    sw.Write("{0:D}", 8);
                                }
                                else
                                {
                                    sw.Write("{0}", Code(i, j));
                                }
                            }
                            sw.WriteLine();
                        }
                    }

                    sw.Close();
                }
            }
            catch (Exception ex)
            {
                EVRALIX.Common.CommonLib.ShowReadWriteFileError(fileName, ex, true);
            }
        }

        /// <summary>
        /// Read the model.prj file defining the grid spatial reference
        /// </summary>
        /// <param name="path"></param>
        private void ReadProjection(string path)
        {
            // If model.prj is absent, CoordSys and ISWGS84 keep whatever values they already had.
            string fileName = "model.prj";
            fileName = Path.Combine(path, fileName);

            if (File.Exists(fileName))
            {
                string prj = File.ReadAllText(fileName);
                CoordSys = Cartography.GetCoordSys(prj);

                // ISWGS84 records the kind of reference: 1 for geographic, 0 for projected
                // (Model.UTMZ is also refreshed from the system), 2 for another non-null system,
                // and 3 when GetCoordSys returned null. The coordinate writers use the value 1 to
                // choose ten decimals.
                if (CoordSys is GeographicCoordinateSystem)
                {
                    ISWGS84 = 1;
                }
                else if (CoordSys is ProjectedCoordinateSystem)
                {
                    ISWGS84 = 0;
                    Model.UTMZ = Cartography.GetUtmZone(Model.UTMZ, CoordSys);
                }
                else
                {   // Undefined projection
                    ISWGS84 = CoordSys != null ? 2 : 3;
                }
            }
        }

        /// <summary>
        /// Write the model.prj file defining the grid spatial reference
        /// </summary>
        /// <param name="path"></param>
        private void WriteProjection(string path)
        {
            if (CoordSys == null)
            {
                return;
            }

            string fileName = "model.prj";
            Console.WriteLine("Writing {0} ...", fileName);

            try
            {
                fileName = Path.Combine(path, fileName);
                // Only the WKT text is stored, which ReadProjection parses back through
                // GetCoordSys; unlike the other outputs the name is not lower-cased.
                File.WriteAllText(fileName, CoordSys.WKT);
            }
            catch (Exception ex)
            {
                EVRALIX.Common.CommonLib.ShowReadWriteFileError(fileName, ex, true);
            }
        }

        /// <summary>
        /// Write out EFDC format DXDY.INP file
        /// </summary>
        /// <param name="isveg"></param>
        /// <param name="fileName"></param>
        /// <param name="fileFormat"></param>
        private void WriteDxDy(int isveg, string fileName, IODiagnostic diag, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            if (!IsReady)
            {
                return;
            }

            // Built by interpolation: doubled braces stay as literal placeholders, and
            // Settings.HeightFormat is spliced in as the format for depth and bottom elevation.
            // Example: a HeightFormat of F3 yields {4,10:F3} and {5,10:F3}. Roughness uses
            // exponent notation with four decimals.
            string strfmt = $" {{0,5:D}} {{1,5:D}} {{2,14:F4}} {{3,14:F4}} {{4,10:{Settings.HeightFormat}}} {{5,10:{Settings.HeightFormat}}} {{6,12:0.0000e-0}}";

            Console.WriteLine("Writing {0} ...", "dxdy.inp");

            try
            {
                using (StreamWriter sw = new StreamWriter(fileName.ToLower()))
                {
                    int cnt = m_Cells.Count + 1;

                    if (fileFormat == Constants.Enums.InputFormat.EEMS85)
                    {
                        sw.WriteLine("C {0} FILE, IN FREE FORMAT ACROSS COLUMNS for  {1} Active Cells", "dxdy.inp", cnt);
                        sw.WriteLine("C  Project:  " + this.Model.ProjectTitle);
                        sw.WriteLine("C                                 WATER   BOTTOM                   VEG");
                        sw.WriteLine("C   I    J      DX            DY     DEPTH     ELEV      ZROUGH      TYPE");
                    }
                    else
                    {
                        sw.WriteLine("C {0} - GRID CELL SIZE AND IC DATA, {1} ACTIVE CELLS - Version: {2}", "dxdy.inp", cnt, EFDC_Data.Version);
                        sw.WriteLine("C Project: " + this.Model.ProjectTitle);
                        sw.WriteLine("C                                             WATER     BOTTOM                   VEG");
                        sw.WriteLine("C    I     J         DX               DY      DEPTH       ELEV      ZROUGH      TYPE");
                    }

                    // Loop over cells, writing to file as we go
                    for (int CT = 1; CT <= m_ColCnt; CT++)
                    {
                        // Output runs by column, then by row within each column, and only active
                        // cells are written. Cell(CT, RT) takes 1-based indices and may return
                        // null for positions with no cell.
                        for (int RT = 1; RT <= m_RowCnt; RT++)
                        {
                            Cell C = this.Cell(CT, RT);
                            if (C != null && C.IsActive)
                            {
                                sw.Write(strfmt, C.Col, C.Row, C.DX, C.DY, C.Depth, C.BELV, C.Rough);
                                // The veg column is appended only when ISVEG is nonzero, so every
                                // row has the same number of columns for a given setting.
                                if (isveg != 0)
                                {
                                    sw.Write(" {0,9:D}", C.Veg);
                                }
                                sw.WriteLine();
                            }
                        }
                    }
                    // Close StreamWriter
                    sw.Close();
                }


            }
            catch (Exception ex)
            {
                EVRALIX.Common.CommonLib.ShowReadWriteFileError(fileName, ex, true);
            }
        }

        /// <summary>
        /// write out EFDC format LXLY.INP file
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="fileFormat"></param>
        private void WriteLxLy(string fileName, IODiagnostic diag, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            if (!IsReady)
            {
                return;
            }

            int lenPre = Settings.LengthPrec;
            if (MinDxDy() < 2f)
            {
                lenPre++;
            }

            Console.WriteLine("Writing {0} ...", "lxly.inp");

            // Coordinates get ten decimals when ISWGS84 is 1 and four otherwise; the rotation
            // terms CUE, CVE, CUN and CVN follow with five decimals each.
            string strfmt = " {0,5:D} {1,6:D} ";
            strfmt += ISWGS84 == 1 ? "{2,14:F10} {3,14:F10}" : "{2,14:F4} {3,14:F4}";
            strfmt += " {4,9:F5} {5,9:F5} {6,9:F5} {7,9:F5}";

            try
            {
                using (StreamWriter sw = new StreamWriter(fileName.ToLower()))
                {
                    if (fileFormat == Constants.Enums.InputFormat.EEMS85)
                    {
                        sw.WriteLine("C {0} FILE, IN FREE FORMAT ACROSS LINE for  {1} Active Cells", "lxly.inp", this.m_Cells.Count + 1);
                        sw.WriteLine("C  Project:  " + this.Model.ProjectTitle);
                        sw.WriteLine("C                                                                             WIND ");
                        if (Model.HydroModule.ISCORV > 0)
                        {
                            sw.WriteLine("C   I    J           X           Y       CUE       CVE       CUN      CVN  SHELTER    FCORV");
                        }
                        else
                        {
                            sw.WriteLine("C   I    J           X           Y       CUE       CVE       CUN      CVN  SHELTER");
                        }
                        // A zero DXYCVT is set to 1 on the hydro module itself before it is used
                        // as a divisor. Coordinates are then written unscaled, and the new value
                        // stays in the model after this call.
                        if (Model.HydroModule.DXYCVT == 0)
                        {
                            Model.HydroModule.DXYCVT = 1d;
                        }
                        for (int CT = 1; CT <= m_ColCnt; CT++)
                        {
                            for (int RT = 1; RT <= m_RowCnt; RT++)
                            {
                                Cell C = this.Cell(CT, RT);
                                if (C != null && C.IsActive)
                                {
                                    // The sheltering array is indexed by cell ID minus one, so it
                                    // follows ID order even though rows here are written in
                                    // column-then-row order.
                                    int cellIdx = C.ID - 1;
                                    double xC = C.Xc;
                                    double yC = C.Yc;
                                    // X and Y are divided by DXYCVT before writing. Example: with
                                    // DXYCVT = 1000 and a non-geographic grid, a centroid X of
                                    // 352000 is written as 352.0000.
                                    sw.Write(strfmt, C.Col, C.Row, xC / Model.HydroModule.DXYCVT, yC / Model.HydroModule.DXYCVT, C.CUE, C.CVE, C.CUN, C.CVN);

                                    // The shelter value is written only when a wind module with a
                                    // sheltering array exists.
                                    if (Model.WindModule != null && Model.WindModule.Sheltering != null)
                                    {
                                        sw.Write(" {0,6:F2}", Model.WindModule.Sheltering[cellIdx]);
                                    }

                                    // The Coriolis column is written for every cell when
                                    // ISCORV > 0, so all rows have the same column count.
                                    if (Model.HydroModule.ISCORV > 0)
                                    {
                                        sw.Write(" {0,6:E3}", C.FCORC);
                                    }

                                    sw.WriteLine();
                                }
                            }
                        }
                    }
                    else
                    {
                        // Same row order and columns as the EEMS85 layout, with 10-wide fields for
                        // the shelter and Coriolis values.
                        sw.WriteLine("C {0} - GRID CELL CENTROID AND ROTATION, {1} ACTIVE CELLS - Version: {2}", "lxly.inp", m_Cells.Count, EFDC_Data.Version);
                        sw.WriteLine("C Project: " + this.Model.ProjectTitle);
                        sw.WriteLine("C                                                                                        WIND");
                        if (Model.HydroModule.ISCORV > 0)
                        {
                            sw.WriteLine("C    I      J         X             Y             CUE       CVE       CUN       CVN    SHELTER    FCORV");
                        }
                        else
                        {
                            sw.WriteLine("C    I      J         X             Y             CUE       CVE       CUN       CVN    SHELTER");
                        }

                        for (int CT = 1; CT <= m_ColCnt; CT++)
                        {
                            for (int RT = 1; RT <= m_RowCnt; RT++)
                            {
                                Cell Cell = this.Cell(CT, RT);
                                if (Cell != null && Cell.IsActive)
                                {
                                    int cellIdx = Cell.ID - 1;
                                    double xC = Cell.Xc;
                                    double yC = Cell.Yc;
                                    sw.Write(strfmt, Cell.Col, Cell.Row, xC / Model.HydroModule.DXYCVT, yC / Model.HydroModule.DXYCVT, Cell.CUE, Cell.CVE, Cell.CUN, Cell.CVN);
                                    if (Model.WindModule != null && Model.WindModule.Sheltering != null)
                                    {
                                        sw.Write(" {0,10:F2}", Model.WindModule.Sheltering[cellIdx]);
                                    }

                                    if (Model.HydroModule.ISCORV > 0)
                                    {
                                        sw.Write(" {0,10:E3}", Cell.FCORC);
                                    }

                                    sw.WriteLine();
                                }
                            }
                        }
                    }

                    sw.Close();
                }
            }
            catch (Exception ex)
            {
                EVRALIX.Common.CommonLib.ShowReadWriteFileError(fileName, ex, true);
            }
        }

        /// <summary>
        /// Write out cell corners
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="fileFormat"></param>
        private void WriteCorners(string fileName, IODiagnostic diag, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            if (!IsReady)
            {
                return;
            }

            string lenFmt = Settings.LengthFormat;

            if (MinDxDy() < 2f)
            {
                lenFmt = "F4";
            }

            Console.WriteLine("Writing {0} ...", "corners.inp");

            // Corners get ten decimals for geographic grids (ISWGS84 = 1) and four otherwise. The
            // same format also writes the header labels, where the numeric part has no effect on
            // strings, so each label is right-aligned over its 14-character value field.
            string strfmt = ISWGS84 == 1 ? " {0,14:F10} {1,14:F10}" : " {0,14:F4} {1,14:F4}";

            try
            {
                using (StreamWriter sw = new StreamWriter(fileName.ToLower()))
                {
                    if (fileFormat == Constants.Enums.InputFormat.EEMS85)
                    {
                        sw.WriteLine("* {0} - CELL CORNER COORDINATES USED FOR PLOTTING BY EFDC+ Explorer (EVRALIX)", "corners.inp");
                        sw.Write("* {0,4} {1,5}", "I", "J");
                        for (int i = 1; i <= 4; i++)
                        {
                            sw.Write(strfmt, "X", "Y");
                        }
                        sw.WriteLine();

                        // Cells are written in m_Cells list order rather than by column and row as
                        // in dxdy.inp and lxly.inp, and only active ones. Each line holds I, J and
                        // four corners taken from Nodes[0] to Nodes[3], with x in Item1 and y in
                        // Item2.
                        foreach (Cell Cell in m_Cells)
                        {
                            if (Cell.IsActive)
                            {
                                sw.Write("  {0,4:D} {1,5:D}", Cell.Col, Cell.Row);
                                for (int ss = 0; ss < 4; ss++)
                                {
                                    double xC = Cell.Nodes[ss].Item1;
                                    double yC = Cell.Nodes[ss].Item2;
                                    sw.Write(strfmt, xC, yC);
                                }
                                sw.WriteLine();
                            }
                        }
                    }
                    else
                    {
                        sw.WriteLine("* {0} - CELL CORNER COORDINATES USED BY EVRALIX'S EFDC+ Explorer FOR PLOTTING - Version: {1}", "corners.inp", EFDC_Data.Version);
                        sw.WriteLine("* Project: " + this.Model.ProjectTitle);
                        sw.Write("* {0,5} {1,5}", "I", "J");
                        for (int i = 1; i <= 4; i++)
                        {
                            sw.Write(strfmt, "X" + i, "Y" + i);
                        }
                        sw.WriteLine();

                        foreach (Cell Cell in m_Cells)
                        {
                            if (Cell.IsActive)
                            {
                                sw.Write("  {0,5:D} {1,5:D}", Cell.Col, Cell.Row);
                                for (int ss = 0; ss < 4; ss++)
                                {
                                    double xC = Cell.Nodes[ss].Item1;
                                    double yC = Cell.Nodes[ss].Item2;
                                    sw.Write(strfmt, xC, yC);
                                }
                                sw.WriteLine();
                            }
                        }
                    }

                    sw.Close();
                }
            }
            catch (Exception ex)
            {
                EVRALIX.Common.CommonLib.ShowReadWriteFileError(fileName, ex, true);
            }
        }

        /// <summary>
        /// Unlike most writers here there is no IsReady check; WriteToFiles calls this whenever
        /// ISMASK is positive. m_MskCnt is recomputed as a side effect.
        /// </summary>
        private void WriteMasks(string fileName, IODiagnostic diag, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            Console.WriteLine("Writing {0} ...", "mask.inp");

            try
            {
                using (StreamWriter sw = new StreamWriter(fileName.ToLower()))
                {

                    sw.WriteLine("C  {0} - GRID CELL MASKS - Version: {1}", "mask.inp", EFDC_Data.Version);
                    sw.WriteLine("C  Project: " + this.Model.ProjectTitle);

                    // The two header layouts differ only in also listing mask types 3 and 4; the
                    // data rows that follow are identical.
                    if (fileFormat == Constants.Enums.InputFormat.EEMS85)
                    {
                        sw.WriteLine("C  MMASK: # MASKS,    MTYPE:  1 = Force V Component Only");
                        sw.WriteLine("C                             2 = Force U Component Only");
                        sw.WriteLine("C    I     J MTYPE");
                        sw.WriteLine("C");
                    }
                    else
                    {
                        sw.WriteLine("C  MMASK: # MASKS,    MTYPE:  1 = Force V Component Only");
                        sw.WriteLine("C                             2 = Force U Component Only");
                        sw.WriteLine("C                             3 = Both U and V Components");
                        sw.WriteLine("C                             4 = Isolated cell");
                        sw.WriteLine("C    I     J MTYPE");
                        sw.WriteLine("C");
                    }

                    // Now count the number of masked cells, noting that cells with 
                    // a mask value of 3 needs to be written twice for thye EFDC GVC version 
                    int cnt = 0;
                    // A counting pass comes first because the count line precedes the entries.
                    // Example: masks 1, 3 and 2 on three cells give a count of 3, or 4 when
                    // Model.IsEFDC_GVC is set, because there a 3 is expanded into two entries.
                    foreach (Cell Cell in m_Cells)
                    {
                        if (Cell != null && Cell.Masks != 0)
                        {
                            cnt++;

                            if (Model.IsEFDC_GVC && Cell.Masks == 3)
                            {
                                // For the EFDC_GVC we need to add the second mask as 2
                                cnt++;
                            }
                        }
                    }
                    // The stored count is the one written on the next line.
                    m_MskCnt = cnt;

                    // Write the cell masks
                    sw.WriteLine("{0,11:D}", m_MskCnt);
                    // Outside the GVC case the Masks value is written as is, including 3 and 4.
                    foreach (Cell Cell in m_Cells)
                    {
                        if (Cell != null && Cell.Masks != 0)
                        {
                            // Now for EFDC GVC Model, we have a limited code of 1-3 for masks, so when the
                            // cell has a value of 3 (meaning both U and V components are masked) 
                            // we need to write it twice - once as a 1 (South - V) and a 2 (West - U)
                            if (this.Model.IsEFDC_GVC && Cell.Masks == 3)
                            {
                                // write the V - South - 1 mask first
                                if (Cell.MaskedSouth)
                                {
                                    // Which of the 1 and 2 rows appear depends on MaskedSouth and
                                    // MaskedWest, which are tested separately from the Masks
                                    // value.
                                    sw.WriteLine("{0,11:D} {1,7:D} {2,7:D}", Cell.Col, Cell.Row, 1);
                                }

                                // now write the U - West - 2 mask
                                if (Cell.MaskedWest)
                                {
                                    sw.WriteLine("{0,11:D} {1,7:D} {2,7:D}", Cell.Col, Cell.Row, 2);
                                }
                            }
                            else
                            {
                                sw.WriteLine("{0,11:D} {1,7:D} {2,7:D}", Cell.Col, Cell.Row, Cell.Masks);
                            }
                        }
                    }

                    sw.Close();
                }
            }
            catch (Exception ex)
            {
                EVRALIX.Common.CommonLib.ShowReadWriteFileError(fileName, ex, true);
            }
        }

        /// <summary>
        /// There is no IsReady check here. WriteToFiles calls this only when NBLOCKED is already
        /// positive, so that count must have been set earlier, for example by GetBlockingMasks. It
        /// is then recomputed from the rows actually written.
        /// </summary>
        private void WriteBlocking(string fileName, IODiagnostic diag, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            Console.WriteLine("Writing {0} ...", "layermask.inp");

            try
            {
                using (StreamWriter sw = new StreamWriter(fileName.ToLower()))
                {
                    sw.WriteLine("C  {0} - LAYER FACE BLOCKING USING MASKS - Version: {1}", "layermask.inp", EFDC_Data.Version);
                    sw.WriteLine("C  Project: " + this.Model.ProjectTitle);

                    sw.WriteLine("C");
                    sw.WriteLine("C    I, J      - CELL'S I AND J INDEXES");
                    sw.WriteLine("C    BLANCHORU - ELEVATION OF THE ANCHOR POINT FOR THE U DRAFT, 0.0 TO ALLOW DRAFTU TO FLOAT [M]");
                    sw.WriteLine("C    BLDRAFTU  - DEPTH FROM WATER SURFACE TO BLOCK FLOW ON U FACE [M]");
                    sw.WriteLine("C    BLSILLU   - HEIGHT ABOVE BOTTOM TO BLOCK FLOW ON U FACE [M]");
                    sw.WriteLine("C    BLANCHORV - ELEVATION OF THE ANCHOR POINT FOR THE V DRAFT, 0.0 TO ALLOW DRAFTV TO FLOAT [M]");
                    sw.WriteLine("C    BLDRAFTV  - DEPTH FROM WATER SURFACE TO BLOCK FLOW ON V FACE [M]");
                    sw.WriteLine("C    BLSILLV   - HEIGHT ABOVE BOTTOM TO BLOCK FLOW ON V FACE [M]");
                    sw.WriteLine("C");

                    sw.WriteLine("C    I     J BLANCHORU  BLDRAFTU   BLSILLU BLANCHORV  BLDRAFTV   BLSILLV");


                    // blocked masks
                    // count the number of blocked masks, i.e., nonzero values
                    int cnt = 0;
                    foreach (Cell Cell in m_Cells)
                    {
                        // A cell is listed when the sum of its four draft and sill values is
                        // nonzero; the anchor elevations are written but play no part in the test.
                        // Unlike mask.inp, no count line precedes the rows. F with no precision
                        // uses the current culture's default number of decimals.
                        if (Cell != null && (Cell.BLDRAFTU + Cell.BLSILLU + Cell.BLDRAFTV + Cell.BLSILLV) != 0)
                        {
                            sw.WriteLine("{0,6:D} {1,5:D} {2,9:F} {3,9:F} {4,9:F} {5,9:F} {6,9:F} {7,9:F}", Cell.Col,
                              Cell.Row, Cell.BLANCHORU, Cell.BLDRAFTU, Cell.BLSILLU, Cell.BLANCHORV, Cell.BLDRAFTV, Cell.BLSILLV);
                            cnt++;
                        }
                    }
                    NBLOCKED = cnt;

                    sw.Close();
                }
            }
            catch (Exception ex)
            {
                EVRALIX.Common.CommonLib.ShowReadWriteFileError(fileName, ex, true);
            }
        }

        /// <summary>
        /// Computes NBLOCKED with the same nonzero-sum test as WriteBlocking but writes nothing;
        /// this is the count WriteToFiles checks before calling WriteBlocking.
        /// </summary>
        public void GetBlockingMasks()
        {
            int cnt = 0;

            // count the number of blocked masks, i.e., nonzero values
            foreach (Cell Cell in m_Cells)
            {
                if (Cell != null && (Cell.BLDRAFTU + Cell.BLSILLU + Cell.BLDRAFTV + Cell.BLSILLV) != 0)
                {
                    cnt++;
                }
            }

            NBLOCKED = cnt;
        }

        /// <summary>
        /// Writes the NS list as a count line followed by one line per connection. Each line holds
        /// the North cell's column and row, then the South cell's. An empty list produces a count
        /// of 0 and no rows.
        /// </summary>
        private void WriteNSConnections(string fileName, IODiagnostic diag, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            if (!IsReady)
            {
                return;
            }

            Console.WriteLine("Writing {0} ...", "mappgns.inp");

            try
            {
                using (StreamWriter sw = new StreamWriter(fileName.ToLower()))
                {
                    if (fileFormat == Constants.Enums.InputFormat.EEMS85)
                    {
                        sw.WriteLine("C  FILE MAPPGNS.INP PROVIDES INFORMATION FOR MAKING MANUAL GRID CONNECTIONS");
                        sw.WriteLine("C                   IN THE NORTH-SOUTH (J+1 AND J-1) DIRECTION");
                        sw.WriteLine("");
                        sw.WriteLine("C  ISPNS,JSPNS =  I,J INDICES OF THE CELL CONNECTED AT THE SOUTH FACE");
                        sw.WriteLine("C  INPNS,JNPNS =  I,J INDICES OF THE CORRESPONDING CELL CONNECTED AT THE NORTH FACE");
                        sw.WriteLine("C  NPNSBP      =  NUMBER OF NORTH-SOUTH CONNECTIONS");
                        sw.WriteLine("");
                        sw.WriteLine("C     ISPNS   JSPNS   INPNS   JNPNS  (REPEATED NPNSBP TIMES)");

                        // EEMS85 writes the count right-aligned in an 11-character field that
                        // starts with a space, and its rows start with a 10-wide field. The newer
                        // layout writes the bare count and uses 7-wide fields throughout.
                        sw.WriteLine(" {0,10:D}", NS.Count);
                        for (int cnt = 0; cnt < NS.Count; cnt++)
                        {
                            sw.WriteLine(" {0,10:D} {1,7:D} {2,7:D} {3,7:D}", NS[cnt].North.Col, NS[cnt].North.Row, NS[cnt].South.Col, NS[cnt].South.Row);
                        }
                    }
                    else
                    {
                        sw.WriteLine("C  {0} - GRID NORTH-SOUTH CONNECTIONS - Version: {1}", "mappgns.inp", EFDC_Data.Version);
                        sw.WriteLine("C  Project: " + this.Model.ProjectTitle);
                        sw.WriteLine("C  File {0} provides information for making manual grid connections", "mappgns.inp");
                        sw.WriteLine("C                   in the North-South (J+1 and J-1) direction");
                        sw.WriteLine("C  ISPNS,JSPNS =  I,J indices of the cell connected at the South face");
                        sw.WriteLine("C  INPNS,JNPNS =  I,J indices of the corresponding cell connected at the North face");
                        sw.WriteLine("C  NPNSBP      =  Number of North-South connections");
                        sw.WriteLine("C  ");
                        sw.WriteLine("C  ISPNS   JSPNS   INPNS   JNPNS  (Repeated NPNSBP times)");

                        sw.WriteLine(NS.Count);
                        for (int cnt = 0; cnt < NS.Count; cnt++)
                        {
                            // Same field order as the EEMS85 rows: North column and row, then
                            // South column and row.
                            sw.WriteLine("{0,7:D} {1,7:D} {2,7:D} {3,7:D}", NS[cnt].North.Col, NS[cnt].North.Row, NS[cnt].South.Col, NS[cnt].South.Row);
                        }
                    }

                    sw.Close();
                }
            }
            catch (Exception ex)
            {
                EVRALIX.Common.CommonLib.ShowReadWriteFileError(fileName, ex, true);
            }
        }

    }

}
