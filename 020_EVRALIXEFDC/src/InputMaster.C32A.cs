/*
 * Reads NHYDST hydraulic-structure lines into HydraulicStructure objects, adds each to
 * model.HYDSTR and links it to the C32 structure group and cells that share its type and ID. C32
 * must run first, because the link matches group FlowControlType and PrimaryId and each cell's
 * NQCTYP and NQCTLQ.
 */
using System;
using System.Linq;
using EVRALIX.Common;
using EVRALIX.EFDC.BoundaryConditions;

namespace EVRALIX.EFDC;
public partial class InputMaster
{
    /// <summary>
    /// Column 0 is the structure ID and column 1 is TYPE. An optional REVERSE column follows when
    /// the header names it, then XSTYPE, WIDTH, HEIGHT, LENGTH, MANN, ANGLE, USELEV and DSELEV; q
    /// tracks the next column, so every later field shifts by one when REVERSE is present.
    /// </summary>
    public static void ReadCard_C32A(ref Model model, ref int idx, List<string> strLines, string CardNo, IODiagnostic diag)
    {
        int groupId;
        string[] strData;
        string Comment = "";
        int ParseValue;
        int i;
        int badCount = 0;
        string strCard = strLines[idx];
        if (model.NHYDST > 0)
        {
            for (i = 0; i < model.NHYDST; i++)
            {
                ParseValue = InputUtilities.ParseDataLine(strLines[(idx += 1)], out strData, out Comment);
                {
                    if (ParseValue >= 10)
                    {
                        try
                        {
                            int q = 0;
                            groupId = Utilities.ParseInt(strData[q++]);
                            HydraulicStructure str = new HydraulicStructure(groupId);

                            str.TYPE = Utilities.ParseInt(strData[q++], str.TYPE);
                            // IndexOf must be above 0, so a header that starts with REVERSE does
                            // not count as naming the column.
                            if (strCard.IndexOf("REVERSE") > 0)
                            {
                                str.REVERSE = Utilities.ParseInt(strData[q++], str.REVERSE);
                            }
                            str.XSTYPE = Utilities.ParseInt(strData[q++], str.XSTYPE);
                            str.WIDTH = Utilities.ParseFltSafe(strData[q++], str.WIDTH);
                            str.HEIGHT = Utilities.ParseFltSafe(strData[q++], str.HEIGHT);
                            str.LENGTH = Utilities.ParseDblSafe(strData[q++], str.LENGTH);
                            str.MANN = Utilities.ParseDblSafe(strData[q++], str.MANN);
                            str.ANGLE = Utilities.ParseDblSafe(strData[q++], str.ANGLE);
                            str.USELEV = Utilities.ParseDblSafe(strData[q++], str.USELEV);
                            str.DSELEV = Utilities.ParseDblSafe(strData[q++], str.DSELEV);

                            // Coefficients 1 to 4 are optional and are read only when the line has
                            // all four fields after the ones read above.
                            if(ParseValue >= q + 4)
                            {
                                // Example: without REVERSE, q is 10 after DSELEV, so fourteen
                                // fields are needed; with REVERSE, fifteen are needed.
                                str.Coeff1 = Utilities.ParseDblSafe(strData[q++], str.Coeff1);
                                str.Coeff2 = Utilities.ParseDblSafe(strData[q++], str.Coeff2);
                                str.Coeff3 = Utilities.ParseDblSafe(strData[q++], str.Coeff3);
                                str.Coeff4 = Utilities.ParseDblSafe(strData[q++], str.Coeff4);
                            }

                            // A null or empty comment keeps the structure's existing name.
                            if (!string.IsNullOrEmpty(Comment))
                            {
                                str.Name = Comment;
                            }

                            // Only the first group whose flow-control type equals TYPE and whose
                            // PrimaryId equals the ID receives the structure.
                            BoundaryGroup? grp = model.BcGroupStruct
                                .Where(g => (int)g.FlowControlType == str.TYPE && g.PrimaryId == groupId).FirstOrDefault();
                            if (grp is not null)
                            {
                                grp.Structure = str;

                                for (int k = 0; k < grp.Cells.Count; k++)
                                {
                                    BcStructCell? c = (BcStructCell)grp.Cells[k];
                                    // Within that group, only cells with the same NQCTYP and
                                    // NQCTLQ are linked.
                                    if (c.NQCTYP == str.TYPE && c.NQCTLQ == groupId)
                                    {
                                        c.Structure = str;
                                        // This assumes each matching cell received a Control from
                                        // C32.
                                        c.Control.Init.Width = str.WIDTH;
                                        c.Control.Init.Height = str.HEIGHT;
                                    }
                                }
                            }
                            // The structure is stored even when no group matched.
                            model.HYDSTR.Add(str);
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
            // The check-in key is the first four characters of the header line rather than CardNo.
            AddToCheckin(strCard.Substring(0, 4));
        }
    }
}
