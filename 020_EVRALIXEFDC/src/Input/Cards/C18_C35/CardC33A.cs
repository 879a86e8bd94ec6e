/*
 * Reads, writes and labels the C33A card, which sets operating rules for withdrawal/return groups:
 * control option and index, upstream and downstream reference cells, initial operation state and
 * initial pumping flow. Read and Write walk the withdrawal/return groups and their pairs in the
 * same order, one line per pair. Every value sits on the group's time control, so the pairs of one
 * group share it. GetHeader and Write produce output only for the EVRALIX variant with
 * withdrawal/return cells, while Read depends only on the legacy pair count.
 */
using EVRALIX.EFDC.BoundaryConditions;
using System;
using System.IO;
using static EVRALIX.Common.Parse;
using EVRALIX.Common;

namespace EVRALIX.EFDC.Input.Cards.C18_C35;

public class CardC33A : EfdcCard
{
    public override string CardId => "C33A";

    public override string GetHeader(Model model, Constants.Enums.InputFormat fileFormat)
    {
        StringWriter sbOut = new StringWriter();

        // The header and data are written only for the EVRALIX variant when withdrawal/return
        // cells exist.
        if (model.JsonInputData.boundary_conditions.wrbc.CellCount > 0 && model.IsEFDC_EVRALIX)
        {
            sbOut.WriteLine(strSeparator);
            sbOut.WriteLine("C33A OPERATION RULES FOR WITHDRAWAL/RETURN");
            sbOut.WriteLine("*");
            sbOut.WriteLine("*  ITYPE:   STRUCTURE CONTROL TYPE");
            sbOut.WriteLine("*           = 0  CONTROLLED BY TIME-SERIES: LINEAR INTERPOLATED");
            sbOut.WriteLine("*           = 1  CONTROLLED BY UPSTREAM WATER SURFACE ELEVATION");
            sbOut.WriteLine("*           = 2  CONTROLLED BY DIFFERENCE OF WATER SURFACE ELEVATIONS");
            sbOut.WriteLine("*           = 3  CONTROLLED BY NAVIGATION LOCK GATES OPENING/CLOSING");
            sbOut.WriteLine("*  IDX:     INDEX OF ASSOCIATED CONTROL DATA");
            sbOut.WriteLine("*           ITYPE = 0: INDEX OF THE TIME-SERIES IN  QWRER.INP");
            sbOut.WriteLine("*           ITYPE > 0: INDEX OF THE RULES IN QCTRULES.INP");
            sbOut.WriteLine("*  IQCTL1:  I INDEX OF UPSTREAM REFERENCE CELL");
            sbOut.WriteLine("*  JQCTL1:  J INDEX OF UPSTREAM REFERENCE CELL");
            sbOut.WriteLine("*  IQCTL2:  I INDEX OF DOWNSTREAM REFERENCE CELL");
            sbOut.WriteLine("*  JQCTL2:  J INDEX OF DOWNSTREAM REFERENCE CELL");
            sbOut.WriteLine("*  STATE:   INITIAL OPERATION STATE (1 = ON, 0 = OFF)");
            sbOut.WriteLine("*  FLOW:    INITIAL PUMPING FLOW");
            sbOut.WriteLine("*");
            sbOut.WriteLine("C33A  ITYPE     IDX  IQCTL1  JQCTL1  IQCTL2  JQCTL2   STATE    FLOW");
        }

        return sbOut.ToString();

    }

    public override void Read(CardReadContext ctx)
    {
        Model model = ctx.Model;
        string[] strArray;
        string sectionName = "";
        int n;
        int ncnt = 0;
        int err = 0;
        // Returns before the check-in call, so with no legacy pairs this card is never checked in,
        // unlike C32B and C33.
        if (model.LegacyData.NQWR <= 0)
        {
            return;
        }
        foreach (WithdrawalReturnBcGroup bcGroup in model.BoundaryConditionRepository.BcGroupWR)
        {
            foreach (BcWRPair bcCell in bcGroup.Cells)
            {
                ncnt++;
                // Each pair takes the next line in the repository order that C33 fills. A line
                // with fewer than 7 fields is logged with code 1.
                n = InputUtilities.ParseDataLine(ctx.Lines[++ctx.Index], out strArray, out sectionName);
                if (n < 7)
                {
                    err++;
                    InputMaster.AddToErrorLog(ctx.CardId, ncnt + 1, 1);
                    continue;
                }
                try
                {
                    // The time control belongs to the group, so when a group has several pairs the
                    // last pair's line sets the values.
                    var timeControl = bcGroup.Options.TimeControl;
                    timeControl.Option = strArray[0].ParseInt(timeControl.Option);
                    timeControl.Index = strArray[1].ParseInt(timeControl.Index);
                    var referenceCell = timeControl.ReferenceCell;
                    // Reference cell indices get zero as their parse argument, whereas option,
                    // index, state and flow get their current value.
                    referenceCell.UpstreamColumn = strArray[2].ParseInt(0);
                    referenceCell.UpstreamRow = strArray[3].ParseInt(0);
                    referenceCell.DownstreamColumn = strArray[4].ParseInt(0);
                    referenceCell.DownstreamRow = strArray[5].ParseInt(0);
                    var initialConditions = timeControl.InitialConditions;
                    initialConditions.OperationState = strArray[6].ParseInt(initialConditions.OperationState);
                    initialConditions.PumpingFlow = strArray[7].ParseFltSafe(initialConditions.PumpingFlow);
                }
                catch
                {
                    // A parse exception is logged with code 2; fields assigned before it keep
                    // their new values.
                    err++;
                    InputMaster.AddToErrorLog(ctx.CardId, ncnt + 1, 2);
                }
            }
        }
        if (err == 0)
        {
            InputMaster.AddToCheckin(ctx.CardId);
        }
    }

    public override void Write(CardWriteContext ctx)
    {
        StreamWriter writer = ctx.Writer;
        Model model = ctx.Model;
        if (model.JsonInputData.boundary_conditions.wrbc.CellCount > 0 && model.IsEFDC_EVRALIX)
        {
            int idx_size = 7;
            string intFormat = MasterWrite.FormatInt(idx_size);
            string fltFormat = MasterWrite.FormatExpG(idx_size);
            // Holds the one-based group position, advanced once per group, which is written after
            // each line ahead of ! and the group name.
            int iBC = 0;
            foreach (WithdrawalReturnBcGroup bcGroup in model.BoundaryConditionRepository.BcGroupWR)
            {
                foreach (BcWRPair bcCell in bcGroup.Cells)
                {
                    var timeControl = bcGroup.Options.TimeControl;
                    writer.Write(MasterWrite.formatIndent + intFormat, timeControl.Option);
                    writer.Write(intFormat, timeControl.Index);
                    var referenceCell = timeControl.ReferenceCell;
                    writer.Write(intFormat, referenceCell.UpstreamColumn);
                    writer.Write(intFormat, referenceCell.UpstreamRow);
                    writer.Write(intFormat, referenceCell.DownstreamColumn);
                    writer.Write(intFormat, referenceCell.DownstreamRow);
                    var initialConditions = timeControl.InitialConditions;
                    writer.Write(intFormat, initialConditions.OperationState);
                    writer.Write(fltFormat, initialConditions.PumpingFlow);
                    // The group position is padded to 4 characters, narrower than the width of 7
                    // used for the other fields.
                    writer.WriteLine(" {0,4:D} ! {1}", iBC + 1, bcGroup.Options.Name);
                }

                iBC++;
            }
        }
    }
}
