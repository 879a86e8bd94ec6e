/*
 * Reads, writes and labels the C32B card. Its lines set operating rules for hydraulic structure
 * groups: control type, control data index, upstream and downstream reference cells, initial
 * state, gate geometry and a navigation lock group id. GetHeader and Write produce output only
 * when the JSON input reports structure cells, while Read runs when the legacy structure count is
 * positive. Read and Write walk the structure groups and their cells in the same order, one line
 * per cell, but most values sit on the group's options, so the cells of one group share them. Read
 * logs each failed line and checks the card in only if no line failed.
 */
using EVRALIX.EFDC.BoundaryConditions;
using System;
using System.IO;
using EVRALIX.Common.Enums;
using static EVRALIX.Common.Parse;
using EVRALIX.Common;

namespace EVRALIX.EFDC.Input.Cards.C18_C35
{
    public class CardC32B : EfdcCard
    {
        public override string CardId => "C32B";

        /// <summary>
        /// Returns the separator, a legend and the column line, or an empty string when the JSON
        /// input has no structure cells.
        /// </summary>
        public override string GetHeader(Model model, Constants.Enums.InputFormat fileFormat)
        {
            StringWriter sbOut = new StringWriter();

            if (model.JsonInputData.boundary_conditions.structurebc.CellCount > 0)
            {
                sbOut.WriteLine(strSeparator);
                sbOut.WriteLine("C32B OPERATION RULES FOR HYDRAULIC STRUCTURES");
                sbOut.WriteLine("*");
                sbOut.WriteLine("*  ITYPE:   STRUCTURE CONTROL TYPE");
                sbOut.WriteLine("*           = 0  UNCONTROLLED STRUCTURE");
                sbOut.WriteLine("*           = 1  CONTROLLED BY TIME-SERIES: LINEAR INTERPOLATED");
                sbOut.WriteLine("*           = 2  CONTROLLED BY UPSTREAM WATER SURFACE ELEVATION");
                sbOut.WriteLine("*           = 3  CONTROLLED BY DIFFERENCE OF WATER SURFACE ELEVATIONS");
                sbOut.WriteLine("*           = 4  NAVIGATION LOCKS CONTROLLED BY TIME-SERIES TOGGLING GATES AS OPEN OR CLOSED");
                sbOut.WriteLine("*  IDX:     INDEX OF ASSOCIATED CONTROL DATA");
                sbOut.WriteLine("*           ITYPE = 0: 0 FOR UNCONTROLLED STRUCTURE");
                sbOut.WriteLine("*           ITYPE = 1: INDEX OF THE TIME-SERIES IN QCTLSER.INP");
                sbOut.WriteLine("*           ITYPE > 1: INDEX OF THE RULES IN QCTRULES.INP");
                sbOut.WriteLine("*  IREFUP:  I INDEX OF UPSTREAM   REFERENCE CELL, IF ITYPE = 4 THEN NEXT UPSTREAM   LOCK I, 0 FOR MOST UPSTREAM");
                sbOut.WriteLine("*  JREFUP:  J INDEX OF UPSTREAM   REFERENCE CELL, IF ITYPE = 4 THEN NEXT UPSTREAM   LOCK J, 0 FOR MOST UPSTREAM");
                sbOut.WriteLine("*  IREFDN:  I INDEX OF DOWNSTREAM REFERENCE CELL, IF ITYPE = 4 THEN NEXT DOWNSTREAM LOCK I, 0 FOR MOST DOWNSTREAM");
                sbOut.WriteLine("*  JREFDN:  J INDEX OF DOWNSTREAM REFERENCE CELL, IF ITYPE = 4 THEN NEXT DOWNSTREAM LOCK J, 0 FOR MOST DOWNSTREAM");
                sbOut.WriteLine("*  STATE:   INITIAL OPERATION STATE (1 = OPENING, 0 = CLOSING)");
                sbOut.WriteLine("*  HEIGHT:  INITIAL HEIGHT     (M)");
                sbOut.WriteLine("*  WIDTH:   INITIAL WIDTH      (M)");
                sbOut.WriteLine("*  SILL:    INITIAL SILL LEVEL (M)");
                sbOut.WriteLine("*  NWRGRP:  NAVIGATION LOCK FILLING/EMPTYING WITHDRAWAL/RETURN BOUNDARY GROUP ID");
                sbOut.WriteLine("*");
                // This column line names NWRGRP after its first character, so a file written with
                // this header passes the layout test in Read.
                sbOut.WriteLine("C32B  ITYPE     IDX  IREFUP  JREFUP  IREFDN  JREFDN   STATE  HEIGHT   WIDTH    SILL  NWRGRP    GRPID");
            }

            return sbOut.ToString();

        }

        /// <summary>
        /// Read card data
        /// </summary>
        /// <param name="ctx">The card read context containing model, state, and input lines</param>
        public override void Read(CardReadContext ctx)
        {
            Model model = ctx.Model;

            string[] strArray;
            string strSectionName = "";

            int n;
            // Counts every cell visited, null ones included; each error log entry passes ncnt + 1
            // as its position.
            int ncnt = 0;
            int err = 0;

            // The line at the current index on entry, before any data line is read, is kept only
            // to test which column layout the data lines follow.
            string sLine = ctx.Lines[ctx.Index];

            // With no legacy structure count nothing is read, err stays 0 and the card is still
            // checked in.
            if (model.LegacyData.NQCTL > 0)
            {
                // Groups and cells are walked in repository order, the same order Write uses, so
                // the nth data line goes to the nth cell.
                foreach (StructureBcGroup BcGroup in model.BoundaryConditionRepository.BcGroupStruct)
                {
                    foreach (BcStructCell BcCell in BcGroup.Cells)
                    {
                        ncnt++;
                        // A null cell consumes no input line and is only counted and logged with
                        // code 1, so the next line goes to the next cell.
                        if (BcCell != null)
                        {
                            // The pre-increment moves past the previous line before reading, so
                            // the first data line is the one after the line held on entry.
                            n = InputUtilities.ParseDataLine(ctx.Lines[++ctx.Index], out strArray, out strSectionName);
                            // A line with fewer than 10 fields leaves the cell and its group
                            // unchanged and is logged with code 1.
                            if (n >= 10)
                            {
                                try
                                {
                                    // A fresh control record is built for each cell and attached
                                    // only after every field has parsed, so a failing line leaves
                                    // the cell's previous control in place, while group fields
                                    // assigned before the failure keep their new values.
                                    ControlStructure ControlStr = new ControlStructure();

                                    if (!string.IsNullOrEmpty(strSectionName))
                                        ControlStr.Name = strSectionName;

                                    // These fields are stored on the group, not the cell, so when
                                    // a group has several cells each line overwrites them and the
                                    // last cell's line wins; each parse is given the group's
                                    // current value as its argument.
                                    BcGroup.Options.TimeControl.Type = strArray[0].ParseInt(BcGroup.Options.TimeControl.Type);
                                    BcGroup.Options.TimeControl.DataIndex = strArray[1].ParseInt(BcGroup.Options.TimeControl.DataIndex);
                                    BcGroup.Options.TimeControl.ReferenceCell.UpstreamColumn = strArray[2].ParseInt(BcGroup.Options.TimeControl.ReferenceCell.UpstreamColumn);
                                    BcGroup.Options.TimeControl.ReferenceCell.UpstreamRow = strArray[3].ParseInt(BcGroup.Options.TimeControl.ReferenceCell.UpstreamRow);
                                    BcGroup.Options.TimeControl.ReferenceCell.DownstreamColumn = strArray[4].ParseInt(BcGroup.Options.TimeControl.ReferenceCell.DownstreamColumn);
                                    BcGroup.Options.TimeControl.ReferenceCell.DownstreamRow = strArray[5].ParseInt(BcGroup.Options.TimeControl.ReferenceCell.DownstreamRow);
                                    BcGroup.Options.TimeControl.InitialConditions.State = strArray[6].ParseInt(BcGroup.Options.TimeControl.InitialConditions.State);
                                    // NWRGRP layout: height, width and sill are at fields 7 to 9
                                    // and the lock group id is at field 10; units and flow are not
                                    // read.
                                    if (sLine.IndexOf("NWRGRP") > 0)
                                    {
                                        BcGroup.Options.TimeControl.InitialConditions.Height = strArray[7].ParseFltSafe(BcGroup.Options.TimeControl.InitialConditions.Height);
                                        BcGroup.Options.TimeControl.InitialConditions.Width = strArray[8].ParseFltSafe(BcGroup.Options.TimeControl.InitialConditions.Width);
                                        BcGroup.Options.TimeControl.InitialConditions.SillLevel = strArray[9].ParseFltSafe(BcGroup.Options.TimeControl.InitialConditions.SillLevel);
                                        BcGroup.Options.NavigationLock.WithdrawalReturnSeriesId = strArray[10].ParseInt(BcGroup.Options.NavigationLock.WithdrawalReturnSeriesId);
                                    }
                                    else
                                        if (n == 14)
                                    {
                                        // Fourteen fields without NWRGRP in the header: field 7 is
                                        // skipped, geometry is at 8 to 10, units are at 11 and
                                        // flow is at 12, and the lock group id keeps its current
                                        // value.
                                        BcGroup.Options.TimeControl.InitialConditions.Height = strArray[8].ParseFltSafe(BcGroup.Options.TimeControl.InitialConditions.Height);
                                        BcGroup.Options.TimeControl.InitialConditions.Width = strArray[9].ParseFltSafe(BcGroup.Options.TimeControl.InitialConditions.Width);
                                        BcGroup.Options.TimeControl.InitialConditions.SillLevel = strArray[10].ParseFltSafe(BcGroup.Options.TimeControl.InitialConditions.SillLevel);
                                        ControlStr.Init.Units = strArray[11].ParseInt(ControlStr.Init.Units);
                                        ControlStr.Init.Flow = strArray[12].ParseFltSafe(ControlStr.Init.Flow);

                                    }
                                    else
                                    {
                                        // This layout has 10 to 13 fields. Units and flow are
                                        // optional trailing fields at 10 and 11.
                                        BcGroup.Options.TimeControl.InitialConditions.Height = strArray[7].ParseFltSafe(BcGroup.Options.TimeControl.InitialConditions.Height);
                                        BcGroup.Options.TimeControl.InitialConditions.Width = strArray[8].ParseFltSafe(BcGroup.Options.TimeControl.InitialConditions.Width);
                                        BcGroup.Options.TimeControl.InitialConditions.SillLevel = strArray[9].ParseFltSafe(BcGroup.Options.TimeControl.InitialConditions.SillLevel);
                                        if (n > 10)
                                            ControlStr.Init.Units = strArray[10].ParseInt(ControlStr.Init.Units);
                                        if (n > 11)
                                            ControlStr.Init.Flow = strArray[11].ParseFltSafe(ControlStr.Init.Flow);
                                        BcGroup.Options.NavigationLock.WithdrawalReturnSeriesId = 0;
                                    }

                                    BcCell.Control = ControlStr;

                                }
                                catch
                                {
                                    // Any exception while parsing is logged with code 2. The input
                                    // line has already been consumed, so reading goes on with the
                                    // next cell.
                                    err++;
                                    InputMaster.AddToErrorLog(ctx.CardId, ncnt + 1, 2);
                                }
                            }
                            else
                            {
                                err++;
                                InputMaster.AddToErrorLog(ctx.CardId, ncnt + 1, 1);
                            }
                        }
                        else
                        {
                            err++;
                            InputMaster.AddToErrorLog(ctx.CardId, ncnt + 1, 1);
                        }
                    }
                }
            }

            // One failed line of any kind keeps the card from being checked in.
            if (err == 0)
                InputMaster.AddToCheckin(ctx.CardId);

        }

        /// <summary>
        /// Write card data
        /// </summary>
        /// <param name="ctx">The card write context containing model, state, and output writer</param>
        public override void Write(CardWriteContext ctx)
        {
            StreamWriter sw = ctx.Writer;
            Model model = ctx.Model;

            // This uses the same test as GetHeader, so the header and the data lines appear
            // together or not at all.
            if (model.JsonInputData.boundary_conditions.structurebc.CellCount > 0)
            {
                int idx_size = 7;

                // Integer and exponential formats of width 7 are built once and reused for every
                // field.
                string intFormat = MasterWrite.FormatInt(idx_size);
                string fltFormat = MasterWrite.FormatExpG(idx_size);


                // Holds the one-based position of the group in the repository. It advances once
                // per group, not per cell.
                int iBC = 0;
                foreach (StructureBcGroup BcGroup in model.BoundaryConditionRepository.BcGroupStruct)
                {
                    foreach (BcStructCell BcCell in BcGroup.Cells)
                    {
                        // Every field comes from the group's options, so the cells of one group
                        // get identical lines. Units and flow are never written and NWRGRP always
                        // is, which matches the layout Read picks when the header names NWRGRP.
                        sw.Write(MasterWrite.formatIndent + intFormat, BcGroup.Options.TimeControl.Type);
                        sw.Write(intFormat, BcGroup.Options.TimeControl.DataIndex);
                        sw.Write(intFormat, BcGroup.Options.TimeControl.ReferenceCell.UpstreamColumn);
                        sw.Write(intFormat, BcGroup.Options.TimeControl.ReferenceCell.UpstreamRow);
                        sw.Write(intFormat, BcGroup.Options.TimeControl.ReferenceCell.DownstreamColumn);
                        sw.Write(intFormat, BcGroup.Options.TimeControl.ReferenceCell.DownstreamRow);
                        sw.Write(intFormat, BcGroup.Options.TimeControl.InitialConditions.State);
                        sw.Write(fltFormat, BcGroup.Options.TimeControl.InitialConditions.Height);
                        sw.Write(fltFormat, BcGroup.Options.TimeControl.InitialConditions.Width);
                        sw.Write(fltFormat, BcGroup.Options.TimeControl.InitialConditions.SillLevel);
                        sw.Write(intFormat, BcGroup.Options.NavigationLock.WithdrawalReturnSeriesId);
                        // For example, each line of the second group, named LOCK_A, ends with 2
                        // padded to 8 characters, then ! LOCK_A.
                        sw.WriteLine(" {0,8:D} ! {1}",
                            iBC + 1,
                            BcGroup.Options.Name);
                    }

                    iBC++;
                }

            }
        }

    }
}
