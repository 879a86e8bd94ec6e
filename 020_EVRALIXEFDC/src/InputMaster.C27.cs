/*
 * Reads the jet-plume discharge cards. C27 creates the jet cells and their groups, and C28 to C31
 * fill further settings on those cells. Each reader takes NQJPIJ lines, advancing the shared idx
 * cursor once per line, and checks the card in only when every line parsed cleanly. C27 gives cell
 * i the ID i + 1, and the other readers find their cell again by that ID through FindBcCellByID,
 * so C27 must be read first. In those later readers, a line with no matching cell counts as bad
 * without an error-log entry, while an exception inside a line is caught, logged, and does not
 * stop the remaining lines.
 */
using EVRALIX.Common;
using EVRALIX.EFDC.BoundaryConditions;

namespace EVRALIX.EFDC;
public partial class InputMaster
{
    /// <summary>
    /// Returns the first cell, scanning groups and then cells in order, whose IQJP and JQJP both
    /// equal the given pair, or null when none matches. Every cell in BcGroupJet must be a
    /// BcJetPlumeCell, or the cast throws InvalidCastException.
    /// </summary>
    public static BcJetPlumeCell? FindBcCellJetPlume(Model model, int IQJP, int JQJP)
    {
        foreach (BoundaryGroup? group in model.BcGroupJet)
        {
            for (int i = 0; i < group.Cells.Count; i++)
            {
                BcJetPlumeCell? c = (BcJetPlumeCell)group.Cells[i];
                if (c.IQJP == IQJP && c.JQJP == JQJP)
                {
                    return c;
                }
            }
        }
        return null;
    }

    public static void ReadCard_C27(ref Model model, ref int idx, List<string> strLines, string CardNo, IODiagnostic diag)
    {
        string[] strData;
        string Comment = "";
        int ParseValue;
        int i;
        int badCount = 0;
        string strCard = strLines[idx];
        int val1, val2, val3, val4, val5;

        if (model.NQJPIJ > 0)
        {
            for (i = 0; i < model.NQJPIJ; i++)
            {
                // idx is advanced before indexing, so the first line used is the one after the
                // header at the incoming idx, and idx ends on the last line read.
                ParseValue = InputUtilities.ParseDataLine(strLines[(idx += 1)], out strData, out Comment);
                {
                    // Fourteen fields cover columns 0 to 13; a shorter line is logged as missing
                    // parameters and no cell is made for it.
                    if (ParseValue >= 14)
                    {
                        try
                        {
                            val1 = Utilities.ParseInt(strData[2]);
                            val2 = Utilities.ParseInt(strData[3]);
                            val3 = Utilities.ParseInt(strData[4]);
                            val4 = Utilities.ParseInt(strData[1]);

                            BcJetPlumeCell? bcJet = null;
                            BoundaryGroup bcGroup = bcJet?.Group;

                            // Only a line with a fifteenth field names a group: column 14 is
                            // parsed as an ID and passed, together with the line's comment, to
                            // FindBcGroupByIDOrName over the jet groups.
                            if (bcGroup is null && ParseValue > 14)
                            {
                                val5 = Utilities.ParseInt(strData[14]);
                                bcGroup = FindBcGroupByIDOrName(model.BcGroupJet, val5, Comment, -1);
                            }

                            bool isNew = bcJet is null;
                            if (isNew)
                            {
                                bcJet = new BcJetPlumeCell(model);
                            }

                            // Index is zero-based and ID is one-based; C28 to C31 look the cell up
                            // by this ID, so line i of each of those cards applies to the cell
                            // built from line i here.
                            bcJet.Index = i;
                            bcJet.ID = i + 1;
                            bcJet.Group = bcGroup;
                            bcJet.Type = BoundaryType.JetPlume;

                            bcJet.ICAL = Utilities.ParseInt(strData[1], bcJet.ICAL);
                            bcJet.SetDownstreamCellIndices(model, val1, val2);
                            bcJet.KQJP = val3;
                            bcJet.NPORT = Utilities.ParseInt(strData[5], bcJet.NPORT);
                            bcJet.XJET = Utilities.ParseFltSafe(strData[6], bcJet.XJET);
                            bcJet.YJET = Utilities.ParseFltSafe(strData[7], bcJet.YJET);
                            bcJet.ZJET = Utilities.ParseFltSafe(strData[8], bcJet.ZJET);
                            bcJet.PHJET = Utilities.ParseFltSafe(strData[9], bcJet.PHJET);
                            bcJet.THJET = Utilities.ParseFltSafe(strData[10], bcJet.THJET);
                            bcJet.DJET = Utilities.ParseFltSafe(strData[11], bcJet.DJET);
                            bcJet.CFRD = Utilities.ParseFltSafe(strData[12], bcJet.CFRD);
                            bcJet.DJPER = Utilities.ParseFltSafe(strData[13], bcJet.DJPER);

                            // C30 and C31 later write row 0 of SAL, TEM, DYE, SFL, TOX, SED, SND
                            // and CWQ, so the arrays must exist before those cards run;
                            // AllocArrays runs only when the cell reports none yet.
                            if (!bcJet.IsAllocated)
                            {
                                bcJet.AllocArrays(model, 2);
                            }

                            if (bcGroup is null)
                            {
                                // With no group found, a new one gets the next sequential ID and
                                // this cell as its first member. Example: with two jet groups
                                // already present, the new ID is 3 and a blank or null comment
                                // names it Jetplume_3.
                                int id = model.BcGroupJet.Count + 1;
                                bcGroup = new BoundaryGroup(model, id);
                                bcJet.Group = bcGroup;
                                bcJet.GroupID = id;
                                bcGroup.Type = bcJet.Type;
                                bcGroup.Cells.Add(bcJet);
                                bcGroup.Name = Comment is null || Comment.Trim() == "" ? "Jetplume_" + id.ToString() : Comment;

                                model.BcGroupJet.Add(bcGroup);
                            }
                            else
                            {
                                // An existing group is rebound to this model, and the cell takes
                                // the group's own ID instead of a new one.
                                bcGroup.Model = model;
                                bcJet.Group = bcGroup;
                                bcJet.GroupID = bcGroup.ID;

                                if (!isNew)
                                {
                                    badCount++;
                                    AddToErrorLog(CardNo, i + 1, (int)ErrorMessageType.DuplicateAttemptsToSetBoundaryCell, diag);
                                }

                                // The cell is appended, so several lines that resolve to the same
                                // group build one group with several cells.
                                bcGroup.Cells.Add(bcJet);
                            }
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

    public static void ReadCard_C28(ref Model model, ref int idx, List<string> strLines, string CardNo, IODiagnostic diag)
    {
        string[] strData;
        string Comment = "";
        int ParseValue;
        int i;
        int badCount = 0;
        string strCard = strLines[idx];
        int firstNudjp = 0;
        bool firstFlag = false;

        if (model.NQJPIJ > 0)
        {
            for (i = 0; i < model.NQJPIJ; i++)
            {
                ParseValue = InputUtilities.ParseDataLine(strLines[(idx += 1)], out strData, out Comment);
                {
                    if (ParseValue >= 12)
                    {
                        try
                        {
                            BcJetPlumeCell? bcJet = (BcJetPlumeCell)FindBcCellByID(model.BcGroupJet, BoundaryType.JetPlume, i + 1);

                            if (bcJet is not null)
                            {
                                bcJet.NJEL = Utilities.ParseInt(strData[1], bcJet.NJEL);
                                bcJet.NJPMX = Utilities.ParseInt(strData[2], bcJet.NJPMX);
                                bcJet.ISENT = Utilities.ParseInt(strData[3], bcJet.ISENT);
                                bcJet.ISTJP = Utilities.ParseInt(strData[4], bcJet.ISTJP);
                                bcJet.NUDJP = Utilities.ParseInt(strData[5], bcJet.NUDJP);
                                bcJet.IOUTJP = Utilities.ParseInt(strData[6], bcJet.IOUTJP);
                                bcJet.NZPRJP = Utilities.ParseInt(strData[7], bcJet.NZPRJP);
                                bcJet.ISDJP = Utilities.ParseInt(strData[8], bcJet.ISDJP);
                                int val1 = Utilities.ParseInt(strData[9]);
                                int val2 = Utilities.ParseInt(strData[10]);
                                bcJet.KUPJP = Utilities.ParseInt(strData[11], bcJet.KUPJP);
                                bcJet.SetUpstreamCellIndices(model, val1, val2); 
                                
                                // The first jet cell found fixes NUDJP for the whole card. The
                                // first branch records its value, and because firstFlag then stays
                                // true, the second branch writes that value onto every later cell,
                                // whatever its own column 5 says. Example: lines giving 3 and then
                                // 5 leave both cells with 3.
                                if (!firstFlag)
                                {
                                    firstFlag = true;
                                    firstNudjp = bcJet.NUDJP;
                                }
                                if (firstFlag)
                                {
                                    bcJet.NUDJP = firstNudjp;
                                }
                            }
                            else
                            {
                                badCount++;
                            }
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

    /// <summary>
    /// Fills flow settings on the jet cell with ID i + 1. Column 1 is QQJP, 2 is NQSERJP, 3 is
    /// NQWRSERJP, and 4 to 10 are ICSER entries 1 to 7, so eleven fields cover columns 0 to 10.
    /// </summary>
    public static void ReadCard_C29(ref Model model, ref int idx, List<string> strLines, string CardNo, IODiagnostic diag)
    {
        string[] strData;
        string Comment = "";
        int ParseValue;
        int i;
        int badCount = 0;
        string strCard = strLines[idx];

        if (model.NQJPIJ > 0)
        {
            for (i = 0; i < model.NQJPIJ; i++)
            {
                ParseValue = InputUtilities.ParseDataLine(strLines[(idx += 1)], out strData, out Comment);
                {
                    if (ParseValue >= 11)
                    {
                        try
                        {
                            BcJetPlumeCell? bcJet = (BcJetPlumeCell)FindBcCellByID(model.BcGroupJet, BoundaryType.JetPlume, i + 1);
                            if (bcJet is not null)
                            {
                                bcJet.QQJP = Utilities.ParseFltSafe(strData[1], bcJet.QQJP);

                                bcJet.NQSERJP = Utilities.ParseInt(strData[2], bcJet.NQSERJP);
                                bcJet.NQWRSERJP = Utilities.ParseInt(strData[3], bcJet.NQWRSERJP);

                                // NQSERJP goes to the group's PrimaryId, and NQWRSERJP goes to
                                // both the cell's and the group's SecondaryId. When several cells
                                // share one group, the last of them read sets the group values.
                                // C27 sets Group on every cell it builds, so this dereference
                                // relies on C27 having run.
                                bcJet.Group.PrimaryId = bcJet.NQSERJP;
                                bcJet.SecondaryId = bcJet.NQWRSERJP;
                                bcJet.Group.SecondaryId = bcJet.NQWRSERJP;

                                // ICSER is filled from index 1, not 0: e = 1 reads column 4 and e
                                // = 7 reads column 10.
                                for (int e = 1; e <= 7; e++)
                                {
                                    bcJet.ICSER[e] = Utilities.ParseInt(strData[3 + e], bcJet.ICSER[e]);
                                }
                            }
                            else
                            {
                                badCount++;
                            }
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

    /// <summary>
    /// Fills row 0 of the concentration arrays on the jet cell with ID i + 1, reading columns in
    /// order with the idx0 counter: SAL, TEM, one column per dye, SFL, then one per toxic. Example:
    /// NDYE 2 and NTOX 1 need 3 + 2 + 1 = 6 fields, namely SAL at 0, TEM at 1, DYE at 2 and 3, SFL
    /// at 4 and TOX at 5.
    /// </summary>
    public static void ReadCard_C30(ref Model model, ref int idx, List<string> strLines, string CardNo, IODiagnostic diag)
    {
        string[] strData;
        string Comment = "";
        int ParseValue;
        int i;
        int badCount = 0;
        string strCard = strLines[idx];
        if (model.NQJPIJ > 0)
        {
            for (i = 0; i < model.NQJPIJ; i++)
            {
                ParseValue = InputUtilities.ParseDataLine(strLines[(idx += 1)], out strData, out Comment);
                {
                    if (ParseValue >= 3 + model.NDYE + model.NTOX)
                    {
                        try
                        {
                            BcJetPlumeCell? bcJet = (BcJetPlumeCell)FindBcCellByID(model.BcGroupJet, BoundaryType.JetPlume, i + 1);
                            if (bcJet is not null)
                            {
                                int k;
                                int idx0 = 0;
                                // NDYES keeps at least one dye column in the sequence even when
                                // NDYE is 0.
                                int NDYES = model.NDYE > 0 ? model.NDYE : 1;

                                bcJet.SAL[0] = Utilities.ParseFltSafe(strData[idx0++], bcJet.SAL[0]);
                                bcJet.TEM[0] = Utilities.ParseFltSafe(strData[idx0++], bcJet.TEM[0]);
                                for (k = 0; k < NDYES; k++)
                                {
                                    bcJet.DYE[0, k] = Utilities.ParseFltSafe(strData[idx0++], bcJet.DYE[0, k]);
                                }
                                bcJet.SFL[0] = Utilities.ParseFltSafe(strData[idx0++], bcJet.SFL[0]);
                                for (k = 0; k < model.NTOX; k++)
                                {
                                    bcJet.TOX[0, k] = Utilities.ParseFltSafe(strData[idx0++], bcJet.TOX[0, k]);
                                }
                            }
                            else
                            {
                                badCount++;
                            }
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

    /// <summary>
    /// Fills row 0 of SED from the first NSED columns and SND from the next NSND columns on the jet
    /// cell with ID i + 1. When water quality is on and IWQPSL is 2, the columns after those go
    /// into CWQ.
    /// </summary>
    public static void ReadCard_C31(ref Model model, ref int idx, List<string> strLines, string CardNo, IODiagnostic diag)
    {
        string[] strData;
        string Comment = "";
        int ParseValue;
        int i;
        int badCount = 0;
        string strCard = strLines[idx];
        int e, s;

        if (model.NQJPIJ > 0)
        {
            for (i = 0; i < model.NQJPIJ; i++)
            {
                string nextLine = strLines[(idx += 1)];
                ParseValue = InputUtilities.ParseDataLine(nextLine, out strData, out Comment);
                {
                    if (ParseValue >= model.NSXD)
                    {
                        try
                        {
                            BcJetPlumeCell? bcJet = (BcJetPlumeCell)FindBcCellByID(model.BcGroupJet, BoundaryType.JetPlume, i + 1);
                            if (bcJet is not null)
                            {
                                for (s = 0; s < model.NSED; s++)
                                {
                                    bcJet.SED[0, s] = Utilities.ParseFltSafe(strData[s], bcJet.SED[0, s]);
                                }

                                for (s = 0; s < model.NSND; s++)
                                {
                                    bcJet.SND[0, s] = Utilities.ParseFltSafe(strData[s + model.NSED], bcJet.SND[0, s]);
                                }

                                // When the raw line contains GRPID, its last field is a group ID
                                // and is left out of the water-quality count. Example: 10 fields
                                // with NSED 2 and NSND 1 give e = 6 with GRPID and 7 without.
                                if (nextLine.Contains("GRPID"))
                                {
                                    e = ParseValue - 1 - model.NSED - model.NSND;
                                }
                                else
                                {
                                    e = ParseValue - model.NSED - model.NSND;
                                }

                                if (model.IsWaterQualityOn && model.WQModule.IWQPSL == 2)
                                {
                                    int arrayLen2 = bcJet.CWQ.GetLength(1);
                                    // CWQ is resized through Resize2D with arguments 1 and e only
                                    // when e exceeds its second dimension, so the loop below can
                                    // write columns 0 to e - 1 of row 0.
                                    if (e > arrayLen2)
                                    {
                                        EVRALIX.Common.SystemHelpers.ArrayResize.Resize2D(ref bcJet.CWQ, 1, e);
                                    }

                                    // Water-quality values start right after the sediment columns,
                                    // at index NSED + NSND.
                                    for (s = 0; s < e; s++)
                                        bcJet.CWQ[0, s] = Utilities.ParseFltSafe(strData[s + model.NSED + model.NSND], bcJet.CWQ[0, s]);
                                }
                            }
                            else
                            {
                                badCount++;
                            }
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
