/*
 * Reads, writes and labels the C33 card. It lists withdrawal/return pairs: withdrawal and return
 * cells and layers, a constant flow, a flow series id, momentum flux options and widths, a return
 * angle and a group id. Read consumes one line for each pair in the legacy count. It matches each
 * line to an existing pair or builds a new one, then attaches the pair to a group found through
 * the pair, the group id or the section name, and creates a group when none is found. Write walks
 * the groups and their pairs and emits the same thirteen fields plus the group index and name.
 */
using EVRALIX.Common.Extensions;
using EVRALIX.EFDC.BoundaryConditions;
using System;
using System.IO;
using System.Linq;
using EVRALIX.Common.Enums;
using static EVRALIX.Common.Parse;
using EVRALIX.Common;

namespace EVRALIX.EFDC.Input.Cards.C18_C35
{
    public class CardC33 : EfdcCard
    {
        public override string CardId => "C33";

        /// <summary>
        /// Unlike C32B, this header is written whether or not any pairs exist.
        /// </summary>
        public override string GetHeader(Model model, Constants.Enums.InputFormat fileFormat)
        {
            StringWriter sbOut = new StringWriter();

            sbOut.WriteLine(strSeparator);
            sbOut.WriteLine("C33 FLOW WITHDRAWAL, HEAT OR MATERIAL ADDITION, AND RETURN DATA");
            sbOut.WriteLine("*");
            sbOut.WriteLine("*  IWRU:     I INDEX OF UPSTREAM OR WITHDRAWAL CELL");
            sbOut.WriteLine("*  JWRU:     J INDEX OF UPSTREAM OR WITHDRAWAL CELL");
            sbOut.WriteLine("*  KWRU:     K INDEX OF UPSTREAM OR WITHDRAWAL LAYER");
            sbOut.WriteLine("*  IWRD:     I INDEX OF DOWNSTREAM OR RETURN CELL");
            sbOut.WriteLine("*  JWRD:     J INDEX OF DOWNSTREAM OR RETURN CELL");
            sbOut.WriteLine("*  KWRD:     J INDEX OF DOWNSTREAM OR RETURN LAYER");
            sbOut.WriteLine("*  QWRE:       CONSTANT VOLUME FLOW RATE FROM WITHDRAWAL TO RETURN");
            sbOut.WriteLine("*  NQWRSERQ: ID NUMBER OF ASSOCIATED VOLUME WITHDRAWAL-RETURN FLOW AND");
            sbOut.WriteLine("*               CONCENTRATION RISE TIME SERIES");
            sbOut.WriteLine("*  NQWRMFU:  IF NON ZERO ACCOUNT FOR WITHDRAWAL FLOW MOMENTUM FLUX");
            sbOut.WriteLine("*            = 1  MOMENTUM FLUX ON WEST U FACE");
            sbOut.WriteLine("*            = 2  MOMENTUM FLUX ON SOUTH V FACE");
            sbOut.WriteLine("*            = 3  MOMENTUM FLUX ON EAST U FACE");
            sbOut.WriteLine("*            = 4  MOMENTUM FLUX ON NORTH V FACE");
            sbOut.WriteLine("*  NQWRMFD:   IF NON ZERO ACCOUNT FOR RETURN FLOW MOMENTUM FLUX");
            sbOut.WriteLine("*            = 1  MOMENTUM FLUX ON WEST U FACE");
            sbOut.WriteLine("*            = 2  MOMENTUM FLUX ON SOUTH V FACE");
            sbOut.WriteLine("*            = 3  MOMENTUM FLUX ON EAST U FACE");
            sbOut.WriteLine("*            = 4  MOMENTUM FLUX ON NORTH V FACE");
            sbOut.WriteLine("*  BQWRMFU:  UPSTREAM MOMENTUM FLUX WIDTH (m)");
            sbOut.WriteLine("*  BQWRMFD:  DOWNSTREAM MOMENTUM FLUX WIDTH (m)");
            sbOut.WriteLine("*  ANGWRMFD: ANGLE FOR HORIZONTAL FOR RETURN FLOW MOMENTUM FLUX");
            sbOut.WriteLine("*  GRPID:    ID NUMBER OF BOUNDARY GROUP");
            sbOut.WriteLine("*");
            sbOut.WriteLine("C33    IWRU    JWRU    KWRU    IWRD    JWRD    KWRD    QWRE  NQW_RQ  NQWR_U  NQWR_D  BQWR_U  BQWR_D   ANG_D   GRPID ! ID");

            return sbOut.ToString();

        }

        /// <summary>
        /// Read card data
        /// </summary>
        /// <param name="ctx">The card read context containing model, state, and input lines</param>
        public override void Read(CardReadContext ctx)
        {
            Model model = ctx.Model;

            string sectionName = "";
            string[] strArray;
            int n;
            int idx;
            int err = 0;

            int iwrui, jwrui, kwrui, iwrdi, jwrdi, kwrdi, NQWRSERQ;
            // Records whether the current line matched a pair already in the model. It is set
            // again on every line that reaches the lookup.
            bool nqfound = false;

            // With no legacy pairs nothing is read, err stays 0 and the card is checked in.
            if (model.LegacyData.NQWR > 0)
            {
                // Exactly one line is consumed per legacy pair whatever the outcome, so a bad line
                // does not shift the lines after it.
                for (idx = 0; idx < model.LegacyData.NQWR; idx++)
                {
                    n = InputUtilities.ParseDataLine(ctx.Lines[++ctx.Index], out strArray, out sectionName);
                    // Thirteen value fields are required; the fourteenth, GRPID, is optional.
                    if (n >= 13)
                    {
                        try
                        {
                            iwrui = strArray[0].ParseInt(0);
                            jwrui = strArray[1].ParseInt(0);
                            kwrui = strArray[2].ParseInt(0);
                            iwrdi = strArray[3].ParseInt(0);
                            jwrdi = strArray[4].ParseInt(0);
                            kwrdi = strArray[5].ParseInt(0);
                            // Field 7 is read twice: here as part of the lookup key and again
                            // below as the stored flow series id.
                            NQWRSERQ = strArray[7].ParseInt(0);

                            // Looks for an existing pair that matches both cells, both layers and
                            // the series id.
                            var bcCell = CardHelpers.FindBcCellWR(model, iwrui, jwrui, kwrui, iwrdi, jwrdi, kwrdi, NQWRSERQ);
                            nqfound = bcCell != null;
                            var gr = bcCell?.Group;
                            // When no pair matched, the GRPID field, if present, or the section
                            // name is used to find a group.
                            if (gr == null && n > 13)
                            {
                                var nqn = strArray[13].ParseInt(0);
                                gr = CardHelpers.FindBcGroupByIDOrName(model.BoundaryConditionRepository.BcGroupWR, nqn, sectionName, -1);
                            }

                            // A group whose name equals the section name exactly overrides any
                            // group found above. If a matched pair sits in another group, it is
                            // first removed from that group's cells.
                            WithdrawalReturnBcGroup bcg = model.BoundaryConditionRepository.BcGroupWR.Find(g => g.Options.Name.Equals(sectionName));
                            if (bcg != null && nqfound && bcCell.Group != bcg)
                                bcCell.Group?.Cells.Remove(bcCell);
                            if (bcg != null)
                                gr = bcg;

                            // A new pair gets the one-based line number as its id.
                            if (!nqfound)
                                bcCell = new BcWRPair(model, gr, idx + 1, iwrui, jwrui, kwrui, iwrdi, jwrdi, kwrdi);

                            // Matched pairs also get Index and ID from line order, so the first
                            // line always gives Index 0 and ID 1.
                            bcCell.Index = idx;
                            bcCell.ID = idx + 1;
                            bcCell.Group = gr;

                            bcCell.Type = BoundaryType.WR;

                            bcCell.SetUpstreamCellIndices(iwrui, jwrui);
                            bcCell.SetDownstreamCellIndices(iwrdi, jwrdi);

                            bcCell.Options.Withdrawal.Layer = kwrui;
                            bcCell.Options.Return.Layer = kwrdi;

                            // Flow, series id and angle get the pair's current value as their
                            // parse argument, while the flux options and widths get zero.
                            bcCell.Options.ConstantFlow = strArray[6].ParseFltSafe(bcCell.Options.ConstantFlow);
                            bcCell.Options.FlowSeriesId = strArray[7].ParseInt(bcCell.Options.FlowSeriesId);
                            bcCell.Options.Withdrawal.MomentumFluxOption = strArray[8].ParseInt(0);
                            bcCell.Options.Return.MomentumFluxOption = strArray[9].ParseInt(0);
                            bcCell.Options.Withdrawal.MomentumFluxWidth = strArray[10].ParseTo(0f);
                            bcCell.Options.Return.MomentumFluxWidth = strArray[11].ParseTo(0f);
                            bcCell.Options.Return.MomentumFluxHorizontalAngle = strArray[12].ParseFltSafe(bcCell.Options.Return.MomentumFluxHorizontalAngle);

                            // A new, empty control record is made for every line and takes the
                            // group's name when a group is known.
                            var ControlStr = new ControlStructure();

                            if (gr != null)
                                ControlStr.Name = gr.Options.Name;

                            // When no group is found, a new one takes one more than the group
                            // count as its id, and the section name or WR_ plus that id as its
                            // name; with two groups and no section name it becomes group 3, named
                            // WR_3.
                            if (gr == null)
                            {
                                var grid = model.BoundaryConditionRepository.BcGroupWR.Count + 1;
                                gr = new WithdrawalReturnBcGroup(model, grid);
                                bcCell.Group = gr;
                                gr.Control = ControlStr;

                                gr.Cells.Add(bcCell);
                                gr.Type = bcCell.Type;
                                gr.Options.Name = string.IsNullOrEmpty(sectionName) ? "WR_" + grid : sectionName;
                                model.BoundaryConditionRepository.BcGroupWR.Add(gr);
                            }
                            else
                            {
                                // An existing group is tied to this model again and its control
                                // record is replaced, so when several lines share a group the last
                                // line's record remains.
                                gr.Model = model;
                                bcCell.Group = gr;
                                gr.Control = ControlStr;
                                gr.Cells.Add(bcCell);
                                // A line that matched an existing pair is still placed in the
                                // group, but it is logged with code 3, which blocks check-in.
                                if (nqfound)
                                {
                                    err++;
                                    InputMaster.AddToErrorLog(ctx.CardId, idx + 1, 3);
                                }
                            }
                            continue;
                        }
                        catch
                        {
                            // An exception after the length check, lookups included, is logged
                            // with code 2; the pair and its group may already be partly updated.
                            err++;
                            InputMaster.AddToErrorLog(ctx.CardId, idx + 1, 2);
                            continue;
                        }
                    }
                    // Only lines with fewer than 13 fields reach this point, because both the
                    // success path and the catch continue.
                    err++;
                    InputMaster.AddToErrorLog(ctx.CardId, idx + 1, 1);
                }
            }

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

            // Thirteen values are written in the order Read parses them, followed by the group
            // index in the GRPID column.
            int idx_size = 7;

            string intFormat = MasterWrite.FormatInt(idx_size);
            string fltFormat = MasterWrite.FormatExpG(idx_size);

            foreach (WithdrawalReturnBcGroup bcg in model.BoundaryConditionRepository.BcGroupWR)
            {
                foreach (BcWRPair bc in bcg.Cells)
                {
                    sw.Write(MasterWrite.formatIndent + intFormat, bc.Options.Withdrawal.column_idx);
                    sw.Write(intFormat, bc.Options.Withdrawal.row_idx);
                    sw.Write(intFormat, bc.Options.Withdrawal.Layer);
                    sw.Write(intFormat, bc.Options.Return.column_idx);
                    sw.Write(intFormat, bc.Options.Return.row_idx);
                    sw.Write(intFormat, bc.Options.Return.Layer);
                    sw.Write(fltFormat, bc.Options.ConstantFlow);
                    sw.Write(intFormat, bc.Options.FlowSeriesId);
                    sw.Write(intFormat, bc.Options.Withdrawal.MomentumFluxOption);
                    sw.Write(intFormat, bc.Options.Return.MomentumFluxOption);
                    sw.Write(fltFormat, bc.Options.Withdrawal.MomentumFluxWidth);
                    sw.Write(fltFormat, bc.Options.Return.MomentumFluxWidth);
                    sw.Write(fltFormat, bc.Options.Return.MomentumFluxHorizontalAngle);
                    // Unlike C32B and C33A, the last column is the group's own Index, not its
                    // position in the list.
                    sw.WriteLine(" {0,7:D} ! {1}",
                        bcg.Index,
                        bcg.Options.Name);
                }
            }



        }

    }
}
