/*
 * Reads NQCTL structure lines, each naming an upstream and a downstream cell, and turns each into
 * a new BcStructCell attached to a structure group. The group comes from an existing cell at the
 * same four coordinates whose group name equals the line's comment, else from
 * FindBcGroupByIDOrName, else a new group is created. The hasLowerChord and hasNQCMINS flags and
 * keywords in the card's header line decide which column holds which setting. Each line that
 * parses leaves its cell with a ControlStructure and its group's PrimaryId set to NQCTLQ, which
 * C32A matches on to attach hydraulic structures.
 */
using System;
using EVRALIX.Common;
using EVRALIX.EFDC.BoundaryConditions;

namespace EVRALIX.EFDC;
public partial class InputMaster
{
    /// <summary>
    /// Returns the first structure cell, scanning groups and then cells in order, whose upstream
    /// IQCTLU/JQCTLU and downstream IQCTLD/JQCTLD all match, or null. A cell of another type in
    /// BcGroupStruct would make the cast throw.
    /// </summary>
    public static BcStructCell? FindBcCellStructure(Model model, int IQCTLU, int JQCTLU, int IQCTLD, int JQCTLD)
    {
        foreach (BoundaryGroup? group in model.BcGroupStruct)
        {
            for (int i = 0; i < group.Cells.Count; i++)
            {
                BcStructCell? c = (BcStructCell)group.Cells[i];
                if (c.IQCTLU == IQCTLU && c.JQCTLU == JQCTLU && c.IQCTLD == IQCTLD && c.JQCTLD == JQCTLD)
                {
                    return c;
                }
            }
        }
        return null;
    }

    public static void ReadCard_C32(ref Model model, ref int idx, List<string> strLines, string CardNo, IODiagnostic diag)
    {
        string[] strData;
        string Comment = "";
        int ParseValue;
        int i;
        int badCount = 0;
        string strCard = strLines[idx];

        int val1;
        int val2;
        int val3;
        int val4;
        int val5;


        if (model.NQCTL > 0)
        {
            for (i = 0; i < model.NQCTL; i++)
            {
                ParseValue = InputUtilities.ParseDataLine(strLines[(idx += 1)], out strData, out Comment);
                {
                    // Ten fields are the minimum for any layout; the layout branches below test
                    // strData.Length for their extra columns.
                    if (ParseValue >= 10)
                    {
                        try
                        {
                            val1 = Utilities.ParseInt(strData[0]); //iqctlu
                            val2 = Utilities.ParseInt(strData[1]); //jqctlu
                            val3 = Utilities.ParseInt(strData[2]); //iqctld
                            val4 = Utilities.ParseInt(strData[3]); //jqctld
                            val5 = Utilities.ParseInt(strData[5]); //nqctlq
                            BcStructCell? bc = FindBcCellStructure(model, val1, val2, val3, val4); 
                            // A cell already at these coordinates lends its group only when that
                            // group's name equals this line's comment exactly, so two structures
                            // at the same cells with different comments land in different groups.
                            BoundaryGroup bcGroup = bc is not null && bc.Group.Name.Equals(Comment) ? bc.Group : null;

                            if (bcGroup is null)
                            {
                                int id = -1;
                                // The last field is tried as a group ID; int.TryParse leaves id at
                                // 0 when the field is not an integer, and NQCTLQ is passed as a
                                // further lookup argument.
                                int.TryParse(strData[ParseValue - 1], out id);
                                bcGroup = FindBcGroupByIDOrName(model.BcGroupStruct, id, Comment, val5); 
                            }

                            // A new cell is built for every line, even when one was found above;
                            // Index and PrimaryId both take the one-based line number.
                            bc = new BcStructCell(model, bcGroup, i + 1, val1, val2, val3, val4);

                            bc.Index = i + 1;
                            bc.PrimaryId = i + 1;
                            bc.Group = bcGroup;
                            bc.Type = BoundaryType.Struct;

                            bc.SetUpstreamCellIndices(model, val1, val2);
                            bc.SetDownstreamCellIndices(model, val3, val4);
                            bc.NQCTYP = Utilities.ParseInt(strData[4], bc.NQCTYP);
                            bc.NQCTLQ = Utilities.ParseInt(strData[5], bc.NQCTLQ);
                            bc.NQCMUL = Utilities.ParseInt(strData[6], bc.NQCMUL);
                            bc.HS_FACTOR = 1.0f; //Initial Default value if reading from an older input

                            if (hasLowerChord)
                            {
                                
                                if (hasNQCMINS)
                                {
                                    // The header keyword picks the layout, tested in this order,
                                    // so a header containing both QTCLGRP and TRANSIT uses this
                                    // first layout. In this layout columns 10 and 15 are not read,
                                    // and TRANSIT is reset to 0.
                                    if (strCard.Contains("QTCLGRP") && strData.Length > 16) //NOTE: For old input files only when Transit Computations are not used
                                    {
                                        bc.HQCTLU = Utilities.ParseFltSafe(strData[7], bc.HQCTLU);
                                        bc.HQCTLD = Utilities.ParseFltSafe(strData[8], bc.HQCTLD);
                                        bc.QCTLMU = Utilities.ParseFltSafe(strData[9], bc.QCTLMU);
                                        bc.BQCLCE = Utilities.ParseFltSafe(strData[11], bc.BQCLCE);
                                        bc.NQCMINS = Utilities.ParseInt(strData[12], bc.NQCMINS);
                                        bc.HS_FACTOR = Utilities.ParseFltSafe(strData[13], bc.HS_FACTOR);
                                        bc.MMASKS = Utilities.ParseInt(strData[14], bc.MMASKS);
                                        bc.QTCLGRP = Utilities.ParseInt(strData[16], bc.QTCLGRP);
                                        bc.TRANSIT = 0.0f;
                                        // Example: with NQCTL 3, a QTCLGRP of 9 fails this check
                                        // and becomes 1.
                                        if (!Utilities.IsBetween(bc.QTCLGRP, 0, model.NQCTL))
                                        {
                                            bc.QTCLGRP = 1; //Set to 1 if out of range
                                        }
                                        if (bc.HS_FACTOR == 0.0f)
                                        {
                                            bc.HS_FACTOR = 1.0f; // if 0.0 and was not in the file which would be an anomoly;  Could cause problez
                                        }
                                    }

                                    else if (strCard.Contains("TRANSIT") && strData.Length > 15) //NOTE: For old input files from when Transit Computations were used
                                    {
                                        // TRANSIT layout: columns 7 to 15 are read in sequence,
                                        // with TRANSIT at 14 and QTCLGRP last at 15.
                                        bc.HQCTLU = Utilities.ParseFltSafe(strData[7], bc.HQCTLU);
                                        bc.HQCTLD = Utilities.ParseFltSafe(strData[8], bc.HQCTLD);
                                        bc.QCTLMU = Utilities.ParseFltSafe(strData[9], bc.QCTLMU);
                                        bc.BQCLCE = Utilities.ParseFltSafe(strData[10], bc.BQCLCE);
                                        bc.NQCMINS = Utilities.ParseInt(strData[11], bc.NQCMINS);
                                        bc.HS_FACTOR = Utilities.ParseFltSafe(strData[12], bc.HS_FACTOR);
                                        bc.MMASKS = Utilities.ParseInt(strData[13], bc.MMASKS);
                                        bc.TRANSIT = Utilities.ParseFltSafe(strData[14], bc.TRANSIT);
                                        bc.QTCLGRP = Utilities.ParseInt(strData[15], bc.QTCLGRP);
                                        if (!Utilities.IsBetween(bc.QTCLGRP, 0, model.NQCTL))
                                        {
                                            bc.QTCLGRP = 1; //Set to 1 if out of range
                                        }
                                        if (bc.HS_FACTOR == 0.0f)
                                        {
                                            bc.HS_FACTOR = 1.0f; // if 0.0 and was not in the file which would be an anomoly;  Could cause problez
                                        }
                                    }

                                    else if (strCard.Contains("HS_FACTOR") && strData.Length > 13)
                                    {
                                        // HS_FACTOR layout puts QTCLGRP at column 10, before
                                        // BQCLCE, and leaves MMASKS and TRANSIT unchanged.
                                        bc.HQCTLU = Utilities.ParseFltSafe(strData[7], bc.HQCTLU);
                                        bc.HQCTLD = Utilities.ParseFltSafe(strData[8], bc.HQCTLD);
                                        bc.QCTLMU = Utilities.ParseFltSafe(strData[9], bc.QCTLMU);
                                        bc.QTCLGRP = Utilities.ParseInt(strData[10], bc.QTCLGRP);
                                        bc.BQCLCE = Utilities.ParseFltSafe(strData[11], bc.BQCLCE);
                                        bc.NQCMINS = Utilities.ParseInt(strData[12], bc.NQCMINS);
                                        bc.HS_FACTOR = Utilities.ParseFltSafe(strData[13], bc.HS_FACTOR);
                                        if (bc.HS_FACTOR == 0.0f)
                                        {
                                            bc.HS_FACTOR = 1.0f; // if 0.0 and was not in the file which would be an anomoly;  Could cause problez
                                        }
                                    }
                                    else if (strData.Length > 12)
                                    {
                                        // With no header keyword, only columns 7 to 12 are read,
                                        // and HS_FACTOR keeps the 1.0 set above.
                                        bc.HQCTLU = Utilities.ParseFltSafe(strData[7], bc.HQCTLU);
                                        bc.HQCTLD = Utilities.ParseFltSafe(strData[8], bc.HQCTLD);
                                        bc.QCTLMU = Utilities.ParseFltSafe(strData[9], bc.QCTLMU);
                                        bc.QTCLGRP = Utilities.ParseInt(strData[10], bc.QTCLGRP);
                                        bc.BQCLCE = Utilities.ParseFltSafe(strData[11], bc.BQCLCE);
                                        bc.NQCMINS = Utilities.ParseInt(strData[12], bc.NQCMINS);
                                    }
                                }
                                else
                                {
                                    if (strData.Length > 12)
                                    {
                                        // Without NQCMINS columns the count is forced to 0, column
                                        // 7 is not read, and HQCTLU and HQCTLD come last at 11 and
                                        // 12.
                                        bc.NQCMINS = 0;
                                        bc.QCTLMU = Utilities.ParseFltSafe(strData[8], bc.QCTLMU);
                                        bc.BQCLCE = Utilities.ParseFltSafe(strData[9], bc.BQCLCE);
                                        bc.QTCLGRP = Utilities.ParseInt(strData[10], bc.QTCLGRP);
                                        bc.HQCTLU = Utilities.ParseFltSafe(strData[11], bc.HQCTLU);
                                        bc.HQCTLD = Utilities.ParseFltSafe(strData[12], bc.HQCTLD);
                                    }
                                }
                            }
                            else
                            {
                                // Without the lower-chord flag, NQCMINS is at column 7 and QTCLGRP
                                // at column 10 is optional; HQCTLU and HQCTLD are not read.
                                bc.NQCMINS = Utilities.ParseInt(strData[7], bc.NQCMINS);
                                bc.QCTLMU = Utilities.ParseFltSafe(strData[8], bc.QCTLMU);
                                bc.BQCLCE = Utilities.ParseFltSafe(strData[9], bc.BQCLCE);
                                if (strData.Length > 10)
                                {
                                    bc.QTCLGRP = Utilities.ParseInt(strData[10], bc.QTCLGRP);
                                }
                            }

                            // Because | binds tighter than &&, this tests NQCTYP < 5 && (NQCTLQ <
                            // 0 | NQCTLQ > NQCTLT), so only types below 5 need a table ID in
                            // range. Example: NQCTYP 1, NQCTLQ 7 and NQCTLT 4 reset NQCTLQ to 4
                            // and print the warning.
                            if (bc.NQCTYP < 5 && bc.NQCTLQ < 0 | bc.NQCTLQ > model.NQCTLT)
                            {
                                bc.NQCTLQ = model.NQCTLT;
                                Console.WriteLine(" C32: Bad Head Control Table @ cell: " + bc.GroupID.ToString() + ".  Setting the table ID to # of Tables.");
                            }

                            if (!bc.IsAllocated)
                            {
                                bc.AllocArrays(model, 2);
                            }

                            if (bcGroup is null)
                            {
                                // A new group takes the next sequential ID, this cell as its first
                                // member, its flow-control type from NQCTYP and its PrimaryId from
                                // NQCTLQ. Example: with four groups present, the ID is 5, and a
                                // blank comment names it Struct_5.
                                int id = model.BcGroupStruct.Count + 1;
                                bcGroup = new BoundaryGroup(model, id);
                                bcGroup.FlowControlType = (FlowControlType)bc.NQCTYP;
                                bc.Group = bcGroup;
                                bc.GroupID = id;
                                bcGroup.Type = bc.Type;
                                bcGroup.Cells.Add(bc);
                                bcGroup.PrimaryId = bc.NQCTLQ;

                                // UseDefaultMasks is set only when the header lists MMASKS; then
                                // an MMASKS of 0 makes it true and any other value makes it false.
                                if (strCard.Contains("MMASKS"))
                                {
                                    bcGroup.UseDefaultMasks = (bc.MMASKS == 0);
                                }

                                bcGroup.Name = Comment.Trim() == "" ? "Struct_" + id.ToString() : Comment;
                                model.BcGroupStruct.Add(bcGroup); 

                                // The new cell gets its own ControlStructure named after the
                                // group, with Init.State and Init.Units set to 1; C32A later
                                // writes Init.Width and Init.Height on it.
                                ControlStructure structure = new ControlStructure();
                                structure.Name = bcGroup.Name;
                                structure.Init.State = 1;
                                structure.Init.Units = 1;
                                bc.Control = structure;
                            }
                            else
                            {
                                bcGroup.Model = model;
                                // Every line that joins the group overwrites PrimaryId, so the
                                // last such line's NQCTLQ is the value C32A matches against.
                                bcGroup.PrimaryId = bc.NQCTLQ;
                                bc.Group = bcGroup;
                                bc.GroupID = bcGroup.ID;

                                // In this branch, the ControlStructure is built and assigned
                                // to bc.Control. C32A later reads bc.Control.Init, and that read
                                // falls into its catch if Control is still null.
                                ControlStructure structure = new ControlStructure();
                                structure.Name = bcGroup.Name;
                                structure.Init.State = 1;
                                structure.Init.Units = 1;
                                bc.Control = structure;

                                if (bcGroup.Cells.Contains(bc))
                                {
                                    badCount++;
                                    AddToErrorLog(CardNo, i + 1, (int)ErrorMessageType.DuplicateAttemptsToSetBoundaryCell, diag);
                                }

                                if (bc != null) bcGroup.Cells.Add(bc);
                            }
                            // Both branches reach these lines, so the group's flow-control type
                            // and flow multiplier follow the last line that joined it.
                            bcGroup.FlowControlType = (FlowControlType)bc.NQCTYP;
                            bcGroup.FlowMultiplier = (BoundaryFlowMultiplier)bc.NQCMUL;
                        }
                        catch
                        {
                            badCount++;
                            AddToErrorLog(CardNo, i + 1, (int)ErrorMessageType.BadBoundaryConditionInput, diag);
                        }
                    }
                    else
                    {
                        badCount++;
                        AddToErrorLog(CardNo, i + 1, (int)ErrorMessageType.MissingParametersOnInputLine, diag);
                    }
                }
            }
        }
        if (badCount == 0)
        {
            AddToCheckin(CardNo);
        }
    }
}
