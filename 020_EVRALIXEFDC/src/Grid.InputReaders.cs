/*
 * Loads the EFDC grid input files into the cells of this grid and keeps the grid's derived
 * geometry settings in step. Each reader writes its file name into diag, returns false only when
 * the file is missing, skips blank and comment lines, splits the rest on
 * StringConstants.Separators, finds the target cell by I,J and overwrites that cell's fields. Bad
 * lines are added to diag and usually echoed to the console. An exception ends the read early, is
 * passed to CommonLib.ShowReadWriteFileError, and the reader still returns true. Cells must exist
 * before any reader runs, and ReadSgzLayer depends on depths already loaded by ReadDxDy. ReadLXLY
 * and ReadCorners both rewrite cell Nodes, so whichever runs later decides the node positions.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;

namespace EVRALIX.EFDC
{
    /// <summary>
    /// Represents the computational grid of an EFDC model.
    /// </summary>
    public partial class Grid
    {
        #region IO
        private bool ReadDxDy(Model model, string fileName, IODiagnostic diag)
        {
            diag.WorkingFile = "dxdy.inp";
            int iiC, jjC;
            Cell cell;
            string[] widths;
            string sLine;
            var hydrod = model.HydroModule;

            if (!File.Exists(fileName))
            {
                var msg = "Error reading model grid! File not found: " + fileName;
                diag.AddError(msg);
                Console.WriteLine(msg);
                return false;
            }

            // The bounds start at opposite extremes so that the first data line replaces them.
            // They are updated before the cell lookup, so coordinates with no matching cell still
            // widen the range. A file with no data lines leaves the minimums at Int32.MaxValue and
            // the maximums at Int32.MinValue.
            m_iMin = Int32.MaxValue;
            m_iMax = Int32.MinValue;
            m_jMin = Int32.MaxValue;
            m_jMax = Int32.MinValue;
            // Clears the shared escape flag for this file. The error branches below print to the
            // console only while AskToESC returns false and this flag stays clear.
            Utilities.isEscape = false;
            sLine = "";
            try
            {
                using StreamReader sr = new(new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite));
                while (!sr.EndOfStream)
                {
                    sLine = sr.ReadLine();
                    // Skip blank lines and comment lines.
                    if (string.IsNullOrEmpty(sLine) || Utilities.Comments.Contains(sLine[0]))
                        continue;

                    widths = sLine.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                    // More than 6 fields means at least the seven required columns. An eighth
                    // field, when present, is read as Veg.
                    if (widths.Length > 6)
                    {
                        iiC = Utilities.ParseInt(widths[0], 0);
                        jjC = Utilities.ParseInt(widths[1], 0);
                        m_iMin = Math.Min(iiC, m_iMin);
                        m_iMax = Math.Max(iiC, m_iMax);
                        m_jMin = Math.Min(jjC, m_jMin);
                        m_jMax = Math.Max(jjC, m_jMax);

                        cell = Cell(iiC, jjC);
                        var CellIndex = m_CellMap[iiC, jjC];
                        if (cell != null)
                        {
                            cell.Grid = this;
                            cell.DX = Utilities.ParseFlt(widths[2], cell.DX);
                            cell.DY = Utilities.ParseFlt(widths[3], cell.DY);
                            // The file depth is kept in Depthdxdy as well as in Depth. The
                            // HCVRT/HADJ step below changes only Depth, so Depthdxdy keeps the
                            // value as read from the file.
                            cell.Depthdxdy = Utilities.ParseFlt(widths[4], cell.Depth);
                            cell.Depth = cell.Depthdxdy;
                            cell.BELV = Utilities.ParseFlt(widths[5], cell.BELV);
                            cell.Rough = Utilities.ParseFlt(widths[6], cell.Rough);
                            if (widths.Length > 7)
                            {
                                cell.Veg = Utilities.ParseInt(widths[7]);
                                // Any cell with a vegetation code above 90 turns IsMHKOn on for
                                // the whole model, for example Veg 91. Nothing in this reader
                                // turns it off again.
                                if (cell.Veg > 90 && !model.IsMHKOn)
                                    model.IsMHKOn = true;
                            }
                        }
                        else
                        {
                            var msg = $"Error reading {"dxdy.inp"}, cannot find cell[{iiC},{jjC}]: {sLine}";
                            diag.AddError(msg);

                            if (!Utilities.AskToESC("Loading Data") && !Utilities.isEscape)
                                Console.WriteLine(msg);
                        }
                    }
                    else
                    {
                        var msg = string.Format("Error reading {0}: Invalid data '{1}'", "dxdy.inp", sLine);
                        diag.AddError(msg);

                        if (!Utilities.AskToESC("Loading Data") && !Utilities.isEscape)
                            Console.WriteLine(msg);
                    }
                }

            }
            catch (Exception ex)
            {
                // An exception stops reading the remaining lines. Execution still falls through to
                // the PShade setup and the conversions below, and the method returns true.
                CommonLib.ShowReadWriteFileError(fileName, ex);
            }

            // Replaces any existing shade array with LC entries, each set to 1, whatever the file
            // contained.
            model.AtmModule.PShade = new float[model.Grid.LC];
            for (int l = 0; l < model.Grid.LC; l++)
                model.AtmModule.PShade[l] = 1f;
            // Recalculate bottom elevation and depth based on edits.
            if (hydrod.BELADJ != 0D || hydrod.BELCVRT != 1D)
            {
                // Each elevation becomes BELV * BELCVRT + BELADJ. For example, 2.0 with BELCVRT
                // 0.3048 and BELADJ -1 gives -0.3904. The loop indexes Cells from 0 to LC - 1.
                for (var l = 0; l < model.Grid.LC; l++)
                    Cells[l].BELV = ((float)(Cells[l].BELV * hydrod.BELCVRT + hydrod.BELADJ));
                // Resetting to the identity pair (adjust 0, factor 1) means a later call will not
                // apply the same conversion a second time.
                hydrod.BELADJ = 0;
                hydrod.BELCVRT = 1;
            }
            // Same rule for depth. For example, Depth 10 with HCVRT 1 and HADJ 0.5 becomes 10.5,
            // while Depthdxdy stays 10.
            if (hydrod.HADJ != 0D || hydrod.HCVRT != 1D)
            {
                for (var l = 0; l < model.Grid.LC; l++)
                    Cells[l].Depth = ((float)(Cells[l].Depth * hydrod.HCVRT + hydrod.HADJ));
                hydrod.HADJ = 0;
                hydrod.HCVRT = 1;
            }
            // Same rule for roughness, using ZBRCVRT and ZBRADJ, followed by the same reset to the
            // identity pair.
            if (hydrod.ZBRADJ != 0D || hydrod.ZBRCVRT != 1D)
            {
                for (var l = 0; l < model.Grid.LC; l++)
                    Cells[l].Rough = ((float)(Cells[l].Rough * hydrod.ZBRCVRT + hydrod.ZBRADJ));
                hydrod.ZBRADJ = 0;
                hydrod.ZBRCVRT = 1;
            }

            return true;
        }

        /// <summary>
        /// Reads lxly.inp, where each data line holds I, J, centre X, centre Y and the four
        /// rotation coefficients CUE, CVE, CUN, CVN. Optional extra fields give a wind sheltering
        /// value and, for GVC models, FCORC. Each found cell is reduced to a pure rotation, and its
        /// four nodes are rebuilt from that rotation.
        /// </summary>
        private bool ReadLXLY(string fileName, double xConv, IODiagnostic diag)
        {
            diag.WorkingFile = "lxly.inp";
            int iiC, jjC, ij;
            Cell cell;
            string[] widths;
            double DXYCVT;
            string sLine;

            if (!File.Exists(fileName))
            {
                var msg = "Error reading model grid! File not found: " + fileName;
                diag.AddError(msg);
                Console.WriteLine(msg);
                return false;
            }
            // Both centre coordinates are scaled by DXYCVT and by the xConv argument. For example,
            // a raw X of 1000 with DXYCVT 1 and xConv 0.3048 is stored as 304.8.
            DXYCVT = Model.HydroModule.DXYCVT;

            sLine = "";
            Utilities.isEscape = false;
            try
            {
                using StreamReader sr = new(new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite));
                int iRead = 0;
                while (!sr.EndOfStream)
                {
                    sLine = sr.ReadLine();
                    // Skip blank lines and comment lines.
                    if (string.IsNullOrEmpty(sLine) || Utilities.Comments.Contains(sLine[0]))
                        continue;

                    widths = sLine.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                    // More than 7 fields means I, J, two coordinates and all four rotation
                    // coefficients are present.
                    if (widths.Length > 7)
                    {
                        // Counts every line that has enough fields, including lines whose cell is
                        // not found. The short-line branch below uses this count.
                        iRead++;
                        iiC = Utilities.ParseInt(widths[0], 0);
                        jjC = Utilities.ParseInt(widths[1], 0);
                        cell = Cell(iiC, jjC);
                        // Sub2Ind shifts the coordinates onto the zero-based map, as the
                        // Cell(iiC, jjC) lookup does. The value in ij is
                        // then used as a 1-based position into Sheltering, which is why the
                        // subscript is ij - 1.
                        ij = Sub2Ind(iiC, jjC);

                        if (cell != null)
                        {
                            cell.Xc = Utilities.ParseDbl(widths[2], cell.Xc) * DXYCVT * xConv;
                            cell.Yc = Utilities.ParseDbl(widths[3], cell.Yc) * DXYCVT * xConv;
                            cell.CUE = Utilities.ParseFlt(widths[4], cell.CUE);
                            cell.CVE = Utilities.ParseFlt(widths[5], cell.CVE);
                            cell.CUN = Utilities.ParseFlt(widths[6], cell.CUN);
                            cell.CVN = Utilities.ParseFlt(widths[7], cell.CVN);

                            if (widths.Length > 8)
                            {
                                Model.WindModule.Sheltering[ij - 1] = Utilities.ParseFlt(widths[8], Model.WindModule.Sheltering[ij - 1]);
                                // FCORC is read only when the model is GVC and the line has at
                                // least ten fields. Otherwise the ninth field is read as
                                // sheltering alone.
                                if (Model.IsEFDC_GVC && widths.Length > 9)
                                    cell.FCORC = Utilities.ParseFlt(widths[9], cell.FCORC);
                            }

                            // tanx is the angle of the vector (CUE, CUN) and tany is the angle of
                            // (CVN, -CVE); the two agree for a pure rotation. Their half-sum
                            // averages the two angles. When the signs differ and tanx lies beyond
                            // ±π/2, the angles straddle the ±π branch cut, so π is added. For
                            // example, 179° and -179° average to 0°, which becomes 180°, between
                            // the two inputs.
                            double tanx = Math.Atan2(cell.CUN, cell.CUE);
                            double tany = Math.Atan2(-cell.CVE, cell.CVN);
                            double tang = 0.5 * (tanx + tany);
                            if (Math.Sign(tanx) != Math.Sign(tany) && Math.Abs(tanx) > 0.5 * Math.PI)
                                tang += Math.PI;

                            // The coefficients are rewritten as cos, sin, -sin and cos of the
                            // averaged angle, so the file contributes only a direction and any
                            // scale or skew is dropped. For example, CUE 2, CUN 0, CVE 0, CVN 2
                            // gives angle 0 and is stored as CUE 1, CUN 0, CVE 0, CVN 1.
                            cell.CUE = ((float)Math.Cos(tang));
                            cell.CUN = ((float)Math.Sin(tang));
                            cell.CVE = -cell.CUN;
                            cell.CVN = cell.CUE;

                            // Update the cell nodes from the rotated rectangular corners.
                            var corners = cell.CellCornersRect(false);
                            // corners[0] supplies the first tuple component and corners[1] the
                            // second for each of the four nodes.
                            for (int i = 0; i < 4; i++)
                                cell.Nodes[i] = (corners[0][i], corners[1][i]);
                        }
                        else
                        {
                            var msg = $"Error reading {"lxly.inp"}, cannot find cell[{iiC},{jjC}]: {sLine}";
                            diag.AddError(msg);

                            if (!Utilities.AskToESC("Loading Data") && !Utilities.isEscape)
                                Console.WriteLine(msg);
                        }
                    }
                    else
                    {
                        // Short lines are reported only until LC full rows have been counted. Any
                        // short lines after that are ignored without a message.
                        if (iRead < LC)
                        {
                            var msg = string.Format("Error reading {0}: Invalid data '{1}'", "lxly.inp", sLine);
                            diag.AddError(msg);

                            if (!Utilities.AskToESC("Loading Data") && !Utilities.isEscape)
                                Console.WriteLine(msg);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CommonLib.ShowReadWriteFileError(fileName, ex);
            }

            return true;
        }

        /// <summary>
        /// Reads corners.inp, where each data line holds I, J and then four node coordinate pairs.
        /// The pairs overwrite the cell's Nodes, and the grid extents Xmin, Xmax, Ymin and Ymax are
        /// widened to cover every node stored.
        /// </summary>
        private bool ReadCorners(string fileName, IODiagnostic diag)
        {
            diag.WorkingFile = "corners.inp";
            int iiC, jjC, k;
            double lonx, laty;
            Cell cell;
            string[] widths;
            string sLine;

            if (!File.Exists(fileName))
            {
                var msg = "Error reading model grid! File not found: " + fileName;
                diag.AddError(msg);
                Console.WriteLine(msg);
                return false;
            }

            // The extents start at ±1e9 so that the first node replaces them. If no cell is
            // matched, they stay inverted, with Xmin 1e9 above Xmax -1e9.
            Xmin = 1e9;
            Ymin = Xmin;
            Xmax = -Xmin;
            Ymax = -Ymin;

            Utilities.isEscape = false;
            sLine = "";
            try
            {
                using StreamReader sr = new(new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite));
                while (!sr.EndOfStream)
                {
                    sLine = sr.ReadLine();
                    // Skip blank lines and comment lines.
                    if (string.IsNullOrEmpty(sLine) || Utilities.Comments.Contains(sLine[0]))
                        continue;

                    widths = sLine.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                    // More than 9 fields means I, J and all eight coordinates are present.
                    if (widths.Length > 9)
                    {
                        iiC = Utilities.ParseInt(widths[0], 0);
                        jjC = Utilities.ParseInt(widths[1], 0);
                        cell = Cell(iiC, jjC);

                        if (cell != null)
                        {
                            double di, dj;

                            di = 0;
                            dj = 0;
                            for (k = 0; k < 4; k++)
                            {
                                // Node k takes fields 2 + 2k and 3 + 2k, so k = 0 reads fields 2
                                // and 3 and k = 3 reads fields 8 and 9. Each parse receives the
                                // node's existing component as its second argument.
                                lonx = Utilities.ParseDbl(widths[2 + k * 2], cell.Nodes[k].Item1);
                                laty = Utilities.ParseDbl(widths[3 + k * 2], cell.Nodes[k].Item2);
                                if (ISWGS84 == 0 && Model.UTMZ != 0)
                                    cell.Nodes[k] = (lonx, laty);
                                else
                                    cell.Nodes[k] = (lonx, laty);

                                if (Xmin > cell.Nodes[k].Item1) Xmin = cell.Nodes[k].Item1;
                                if (Xmax < cell.Nodes[k].Item1) Xmax = cell.Nodes[k].Item1;
                                if (Ymin > cell.Nodes[k].Item2) Ymin = cell.Nodes[k].Item2;
                                if (Ymax < cell.Nodes[k].Item2) Ymax = cell.Nodes[k].Item2;

                                di += cell.Nodes[k].Item1;
                                dj += cell.Nodes[k].Item2;
                            }

                            di = di / 4;
                            dj = dj / 4;
                        }
                        else
                        {
                            var msg = $"Error reading {"corners.inp"}, cannot find cell[{iiC},{jjC}]: {sLine}";
                            diag.AddError(msg);

                            if (!Utilities.AskToESC("Loading Data") && !Utilities.isEscape)
                                Console.WriteLine(msg);
                        }
                    }
                    else
                    {
                        var msg = string.Format("Error reading {0}: Invalid data '{1}'", "corners.inp", sLine);
                        diag.AddError(msg);

                        if (!Utilities.AskToESC("Loading Data") && !Utilities.isEscape)
                            Console.WriteLine(msg);
                    }
                }

            }
            catch (Exception ex)
            {
                CommonLib.ShowReadWriteFileError(fileName, ex);
            }

            return true;
        }

        /// <summary>
        /// Reads mask.inp as blocks: a count line is followed by that many lines of I, J and a mask
        /// value. Each mask value from 1 to 4 is ORed into the cell's Masks. m_MskCnt is reset at
        /// each count line, so after the file it holds the number of masks accepted in the last
        /// block.
        /// </summary>
        private bool ReadMasks(string fileName, IODiagnostic diag)
        {
            diag.WorkingFile = "mask.inp";
            int li, i, j, msk;
            Cell cell;
            string[] widths;
            string sLine;

            if (!File.Exists(fileName))
            {
                var msg = "Error reading model grid! File not found: " + fileName;
                diag.AddError(msg);
                Console.WriteLine(msg);
                return false;
            }

            li = 0;
            sLine = "";
            try
            {
                using StreamReader sr = new(new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite));
                while (!sr.EndOfStream)
                {
                    sLine = sr.ReadLine();
                    // Skip blank lines and comment lines.
                    if (string.IsNullOrEmpty(sLine) || Utilities.Comments.Contains(sLine[0]))
                        continue;

                    // If the count line does not parse, li is 0 and the block reads nothing. The
                    // following data lines are then taken as count lines, fail to parse and are
                    // skipped without a message.
                    int.TryParse(sLine.Trim(), out li);
                    m_MskCnt = 0;
                    // Lines inside a block are not checked for comments or blanks. A line with
                    // three or fewer fields is passed over silently but still uses up one place in
                    // the block.
                    for (int m = 0; m < li && !sr.EndOfStream; m++)
                    {
                        sLine = sr.ReadLine();
                        widths = sLine.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                        if (widths.Length > 2)
                        {
                            i = Utilities.ParseInt(widths[0]);
                            j = Utilities.ParseInt(widths[1]);
                            msk = Utilities.ParseInt(widths[2]);
                            cell = Cell(i, j);

                            // Only values 1 to 4 on an existing cell are accepted, and they are
                            // combined with OR. For example, Masks 1 followed by a value of 2
                            // gives 3. Repeating a value leaves Masks unchanged, but m_MskCnt
                            // still counts it.
                            if (cell != null && msk > 0 && msk < 5)
                            {
                                cell.Masks |= msk;
                                m_MskCnt++;
                            }
                            else
                            {
                                var msg = string.Format("Error reading {0}: Invalid data '{1}'", "mask.inp", sLine);
                                diag.AddError(msg);
                                Console.WriteLine(msg);
                            }
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                CommonLib.ShowReadWriteFileError(fileName, ex);
            }

            return true;
        }

        /// <summary>
        /// Reads layermask.inp, where each line holds I, J and blocking values for the U and V
        /// faces. Lines with five or fewer fields are skipped without a message.
        /// </summary>
        private bool ReadBlocking(string fileName, IODiagnostic diag)
        {
            diag.WorkingFile = "layermask.inp";
            int iLine, iiC, jjC;
            Cell cell;
            string[] widths;
            string sLine;

            if (!File.Exists(fileName))
            {
                var msg = "Error reading model grid! File not found: " + fileName;
                diag.AddError(msg);
                Console.WriteLine(msg);
                return false;
            }

            iLine = 0;
            sLine = "";
            try
            {
                using StreamReader sr = new(new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite));
                while (!sr.EndOfStream)
                {
                    sLine = sr.ReadLine();
                    // Skip blank lines and comment lines.
                    if (string.IsNullOrEmpty(sLine) || Utilities.Comments.Contains(sLine[0]))
                        continue;

                    widths = sLine.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                    if (widths.Length > 5)
                    {
                        iiC = Utilities.ParseInt(widths[0], 0);
                        jjC = Utilities.ParseInt(widths[1], 0);
                        cell = Cell(iiC, jjC);

                        if (cell != null)
                        {
                            // Six or seven fields select the short layout, where any seventh field
                            // is ignored. Eight or more select the full layout.
                            if (widths.Length < 8)
                            {
                                // Short format: no anchor values, only draft and sill for U and V.
                                cell.BLANCHORU = 0.0f;
                                cell.BLANCHORV = 0.0f;
                                // The short layout has no anchor columns, so the four values are
                                // draft and sill for U, then draft and sill for V.
                                cell.BLDRAFTU = Utilities.ParseFlt(widths[2], cell.BLDRAFTU);
                                cell.BLSILLU = Utilities.ParseFlt(widths[3], cell.BLSILLU);
                                cell.BLDRAFTV = Utilities.ParseFlt(widths[4], cell.BLDRAFTV);
                                cell.BLSILLV = Utilities.ParseFlt(widths[5], cell.BLSILLV);
                            }
                            else
                            {
                                // Full format: anchor, draft and sill for U and V.
                                cell.BLANCHORU = Utilities.ParseFlt(widths[2], cell.BLANCHORU);
                                cell.BLDRAFTU = Utilities.ParseFlt(widths[3], cell.BLDRAFTU);
                                cell.BLSILLU = Utilities.ParseFlt(widths[4], cell.BLSILLU);
                                cell.BLANCHORV = Utilities.ParseFlt(widths[5], cell.BLANCHORV);
                                cell.BLDRAFTV = Utilities.ParseFlt(widths[6], cell.BLDRAFTV);
                                cell.BLSILLV = Utilities.ParseFlt(widths[7], cell.BLSILLV);
                            }
                        }
                        else
                        {
                            var msg = string.Format("Error reading {0}: Invalid data '{1}'", "layermask.inp", sLine);
                            diag.AddError(msg);
                            Console.WriteLine(msg);
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                CommonLib.ShowReadWriteFileError(fileName, ex);
            }

            return true;
        }

        /// <summary>
        /// Reads mappgns.inp: a count line followed by that many lines of I, J, I1, J1. Each line
        /// whose two cells both exist becomes a NorthSouthConnector. NS is cleared at each count
        /// line, so only the last block is kept.
        /// </summary>
        private bool ReadNSConnections(string fileName, IODiagnostic diag)
        {
            diag.WorkingFile = "mappgns.inp";
            int j;
            string[] widths;
            int iLine, ncellpair, ncpbad;
            string sLine;

            if (!File.Exists(fileName))
            {
                var msg = "Error reading model grid! File not found: " + fileName;
                diag.AddError(msg);
                Console.WriteLine(msg);
                return false;
            }

            iLine = 0;
            ncellpair = 0;
            ncpbad = 0;
            sLine = "";
            try
            {
                using StreamReader sr = new(new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite));
                while (!sr.EndOfStream)
                {
                    sLine = sr.ReadLine();
                    // Skip blank lines and comment lines.
                    if (string.IsNullOrEmpty(sLine) || Utilities.Comments.Contains(sLine[0]))
                        continue;

                    // If the count fails to parse, ncellpair is 0. NS is still cleared, and no
                    // pairs are read for that line.
                    int.TryParse(sLine.Trim(), out ncellpair);

                    int n_NS = ncellpair; // number of NS in the file
                    // The array is reused across lines. Each ParseInt receives the slot's previous
                    // value as its second argument, and all four slots start at 0.
                    var ns_ii = new int[4]; // used to save I,J and I,J1 for cell and cell1 for NS

                    NS.Clear();

                    // If the file ends before the stated number of pairs, ReadLine returns null
                    // and the Split call throws. The catch block then reports the error, and the
                    // pairs added so far stay in NS.
                    for (iLine = 0; iLine < n_NS; iLine++)
                    {
                        // parse NS line of data
                        sLine = sr.ReadLine();

                        // Skip to a line containing data
                        while (!sr.EndOfStream && (string.IsNullOrEmpty(sLine) || Utilities.Comments.Contains(sLine[0])))
                        {
                            sLine = sr.ReadLine();
                        }

                        widths = sLine.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                        // A line with fewer than four fields is reported, but it still counts
                        // toward the stated number of pairs.
                        if (widths.Length > 3)
                        {
                            for (j = 0; j < 4; j++)
                                ns_ii[j] = Utilities.ParseInt(widths[j], ns_ii[j]);
                            Cell cell = Cell(ns_ii[0], ns_ii[1]);
                            Cell cell1 = Cell(ns_ii[2], ns_ii[3]);

                            if (cell != null && cell1 != null)
                                NS.Add(new NorthSouthConnector(cell, cell1));
                            else
                                ncpbad++;
                        }
                        else
                        {
                            var msg = string.Format("Error reading {0}: Invalid data '{1}'", "mappgns.inp", sLine);
                            diag.AddError(msg);
                            Console.WriteLine(msg);
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                CommonLib.ShowReadWriteFileError(fileName, ex);
            }

            // A single summary message covers all pairs rejected because a cell was not found.
            // Short lines were already reported one by one.
            if (ncpbad > 0)
            {
                string msg = $"The file {"mappgns.inp"} contained {NS.Count} valid N-S connections and {ncpbad} invalid connections.";
                diag.AddError(msg);
                Console.WriteLine(msg);
            }

            return true;
        }

        /// <summary>
        /// Reads mappgew.inp into EW with the same block layout and rules as ReadNSConnections. It
        /// builds EastWestConnector objects, clears EW at each count line and reports pairs with
        /// unknown cells in one summary message.
        /// </summary>
        private bool ReadEWConnections(string fileName, IODiagnostic diag)
        {
            diag.WorkingFile = "mappgew.inp";
            int j;
            string[] widths;
            int iLine, ncellpair, ncpbad;
            string sLine;

            if (!File.Exists(fileName))
            {
                var msg = "Error reading model grid! File not found: " + fileName;
                diag.AddError(msg);
                Console.WriteLine(msg);
                return false;
            }

            iLine = 0;
            ncellpair = 0;
            ncpbad = 0;
            sLine = "";
            try
            {
                using StreamReader sr = new(new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite));
                while (!sr.EndOfStream)
                {
                    sLine = sr.ReadLine();
                    // Skip blank lines and comment lines.
                    if (string.IsNullOrEmpty(sLine) || Utilities.Comments.Contains(sLine[0]))
                        continue;

                    int.TryParse(sLine.Trim(), out ncellpair);

                    int n_EW = ncellpair; // number of EW in the file
                    var ew_ii = new int[4]; // used to save I,J and I,J1 for cell and cell1 for EW

                    EW.Clear();
                    for (iLine = 0; iLine < n_EW; iLine++)
                    {
                        // parse EW line of data
                        sLine = sr.ReadLine();

                        // Skip to a line containing data
                        while (!sr.EndOfStream && (string.IsNullOrEmpty(sLine) || Utilities.Comments.Contains(sLine[0])))
                        {
                            sLine = sr.ReadLine();
                        }

                        widths = sLine.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                        if (widths.Length > 3)
                        {
                            for (j = 0; j < 4; j++)
                                ew_ii[j] = Utilities.ParseInt(widths[j], ew_ii[j]);
                            Cell cell = Cell(ew_ii[0], ew_ii[1]);
                            Cell cell1 = Cell(ew_ii[2], ew_ii[3]);

                            if (cell != null && cell1 != null)
                                EW.Add(new EastWestConnector(cell, cell1));
                            else
                                ncpbad++;
                        }
                        else
                        {
                            var msg = string.Format("Error reading {0}: Invalid data '{1}'", "mappgew.inp", sLine);
                            diag.AddError(msg);
                            Console.WriteLine(msg);
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                CommonLib.ShowReadWriteFileError(fileName, ex);
            }

            if (ncpbad > 0)
            {
                string msg = $"The file {"mappgew.inp"} contained {EW.Count} valid E-W connections and {ncpbad} invalid connections.";
                diag.AddError(msg);
                Console.WriteLine(msg);
            }
            return true;
        }

        /// <summary>
        /// Reads sgzlayer.inp, where each line holds I, J, KL and optional layer fractions. KL is
        /// the 1-based lowest active layer. Each cell's DZC is built from the grid-wide DZC over
        /// the active layers, then optionally replaced by values from the file. Afterwards the
        /// nominal layer height is reset and any isolated cells are reported.
        /// </summary>
        private bool ReadSgzLayer(string fileName, IODiagnostic diag)
        {
            diag.WorkingFile = "sgzlayer.inp";
            int iiC, jjC, kl;
            int k, ki;
            float dzctot, dzctot0;
            Cell cell;
            string[] widths;
            string sLine;
            List<Cell> isolatedCells;

            if (!File.Exists(fileName))
            {
                var msg = "Error reading model grid! File not found: " + fileName;
                diag.AddError(msg);
                Console.WriteLine(msg);
                return false;
            }
            sLine = "";
            try
            {
                using StreamReader sr = new(new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite));
                while (!sr.EndOfStream)
                {
                    sLine = sr.ReadLine();
                    // Skip blank lines and comment lines.
                    if (string.IsNullOrEmpty(sLine) || Utilities.Comments.Contains(sLine[0]))
                        continue;

                    widths = sLine.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                    if (widths.Length > 2)
                    {
                        iiC = Utilities.ParseInt(widths[0], 0);
                        jjC = Utilities.ParseInt(widths[1], 0);
                        kl = Utilities.ParseInt(widths[2], 0);
                        cell = Cell(iiC, jjC);
                        if (cell != null)
                        {
                            // Layers are zero-based here, so the active range is k = KL - 1 to KC
                            // - 1. A KL of 0, which is also the parse default, makes the loop
                            // index DZC[-1]; the resulting exception is caught and ends the read.
                            cell.KL = kl;
                            dzctot0 = 0f;
                            for (k = 0; k < kl - 1; k++)
                                dzctot0 += DZC[k];
                            dzctot = 0f;
                            for (k = kl - 1; k < KC; k++)
                                dzctot += DZC[k];
                            // The grid fractions of the active layers are spread so they sum to 1.
                            // For example, with KC 4, each DZC 0.25 and KL 3, dzctot is 0.5,
                            // ZScale is 2, and cell.DZC[2] and cell.DZC[3] each gain 0.5. Values
                            // are added to any existing array, while a new array starts at zero.
                            // If KL is above KC, dzctot stays 0 and nothing is set.
                            if (dzctot > 0f)
                            {
                                cell.ZScale = 1f / dzctot;
                                if (cell.DZC == null)
                                {
                                    cell.DZC = new float[KC];
                                    Array.Clear(cell.DZC, 0, KC);
                                }
                                for (k = kl - 1; k < KC; k++)
                                    cell.DZC[k] += DZC[k] / dzctot;
                            }

                            if (widths.Length > 3)
                            {
                                    if (cell.DZC == null)
                                    {
                                        cell.DZC = new float[KC];
                                        Array.Clear(cell.DZC, 0, KC);
                                    }

                                    // With IGRIDV above 1, the fields from index 3 give fractions
                                    // for all KC layers from the bottom, and the array is then
                                    // divided by its total. For example, KC 3 with fields 1 1 2
                                    // gives 0.25, 0.25, 0.5. A field that fails to parse writes 0,
                                    // and layers without a field keep their earlier value.
                                    if (IGRIDV > 1)
                                    {
                                        // Read K fractions
                                        for (k = 3; k < KC + 3 && k < widths.Length; k++)
                                        {
                                            _ = float.TryParse(widths[k], out cell.DZC[k - 3]);
                                        }

                                        float total = cell.DZC.Sum();
                                        if (total != 1)     // Make sure the layer fractions sum to 1...
                                        {
                                            for (int n = 0; n < KC; n++)
                                                cell.DZC[n] /= total;
                                        }
                                    }
                                    else if (widths.Length > 4)
                                    {
                                        //  only make adjustments for 4 or more cells in the column
                                        ki = (KC - kl + 1);
                                        for (k = 0; k < ki && k + 4 < widths.Length; k++)
                                        {
                                            _ = float.TryParse(widths[k + 4], out cell.DZC[k + kl - 1]);
                                        }
                                    }
                            }

                        }
                        else
                        {
                            var msg = $"Error reading {"sgzlayer.inp"}, cannot find cell[{iiC},{jjC}]: {sLine}";
                            diag.AddError(msg);
                            Console.WriteLine(msg);
                        }
                    }
                    else
                    {
                        var msg = string.Format("Error reading {0}: Invalid data '{1}'", "sgzlayer.inp", sLine);
                        diag.AddError(msg);
                        Console.WriteLine(msg);
                    }
                }
            }
            catch (Exception ex)
            {
                CommonLib.ShowReadWriteFileError(fileName, ex);
            }
            // Runs even if reading stopped early. It relies on the depths in Cells, so the depth
            // data must already be loaded.
            SetNominalLayerHeight();

            isolatedCells = GetIsolatedCells();
            if (isolatedCells.Count > 0)
            {
                var details = "";
                foreach (var cl in isolatedCells)
                    details += $"\nWarning: SGZ layering may isolate cell (L, I, J, KL): {cl.ID + 1}, {cl.Col}, {cl.Row}, {cl.KL}";

                Console.WriteLine("Warning: There are isolated cells due to SGZ layering. Please update the vertical layers options in Model Grid to remove any \"holes\" in the SGZ layering and try again:{0}", details);
                details = "This model uses Sigma-Zed vertical layers and has isolated cells. \n\nEE can correct the warnings by changing vertical layering of the isolated cells. \n\nDo you want to proceed?";
                // Only a Yes answer in this modal dialog runs FixIsolatedCells with the current
                // IGRIDV and KC. Any other answer leaves the layering as read.
                if (DialogService.Show(details, "Isolated Sigma-Z cells", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Warning) == System.Windows.Forms.DialogResult.Yes)
                    FixIsolatedCells(IGRIDV, KC);
            }
            return true;

        }
        #endregion

        #region Geometry

        /// <summary>
        /// Updates the nominal Sigma-Z vertical layer thickness.
        /// </summary>
        public void SetNominalLayerHeight()
        {
            // The maximum starts at 0, so an empty grid or an all-negative set of depths yields 0.
            float mxdepth = 0f;
            foreach (var c in Cells)
                mxdepth = Math.Max(mxdepth, c.Depth);

            // A maximum depth at or below Model.HOFF is treated as uninitialised: the user is
            // warned and IGRIDV is set to 0. SGZThick is still assigned afterwards.
            if (mxdepth <= Model.HOFF)
            {
                DialogService.Show("Bad Depths. Probably unitialized. \nMake sure bottom elevations and water surface elevations are defined before setting SGZ layering.");
                IGRIDV = 0;
            }
            // The nominal thickness splits the deepest cell evenly over KC layers. For example, a
            // depth of 12 with KC 6 gives 2.
            SGZThick = mxdepth / KC;
        }

        /// <summary>
        /// Updates the domain decomposition of the grid.
        /// </summary>
        /// <param name="decomp"></param>
        public void UpdateDecomp(Decomposition decomp)
        {
            // Only when both objects exist are the block counts and size lists taken from the
            // argument. If the argument is not null but Decomp is, a fresh single-block
            // decomposition is built instead, and the argument is used only to receive the flags
            // at the end.
            if (decomp != null && Decomp != null)
            {
                Decomp.NH = decomp.NH;
                Decomp.NV = decomp.NV;
                Decomp.ND = decomp.ND;
                Decomp.Widths = decomp.Widths;
                Decomp.Heights = decomp.Heights;
            }
            else
            {
                // The default is one block spanning the whole grid, IC wide and JC high.
                Decomp = new Decomposition(this);
                Decomp.NH = 1;
                Decomp.NV = 1;
                Decomp.ND = 1;
                Decomp.Widths.Clear();
                Decomp.Widths.Add(IC);
                Decomp.Heights.Clear();
                Decomp.Heights.Add(JC);
            }

            // res holds one value per block. Flags are rebuilt only when its length matches NH *
            // NV: 1 where the value is positive, 0 otherwise. For example, NH 2, NV 2 and res {10,
            // 0, 5, 3} give flags {1, 0, 1, 1}.
            int[] res = UpdateCellDomainIndex(Decomp);
            int blocks = Decomp.NH * Decomp.NV;

            // if the decomposition is the right size, update the block flags
            if (res != null && res.Length == blocks)
            {
                Decomp.Flags.Clear();
                for (int i = 0; i < blocks; i++)
                    Decomp.Flags.Add(res[i] > 0 ? 1 : 0);
                // The caller's object is given the same Flags as the grid's own decomposition.
                if (decomp != null) decomp.Flags = Decomp.Flags;
            }
        }
        #endregion
    }
}
