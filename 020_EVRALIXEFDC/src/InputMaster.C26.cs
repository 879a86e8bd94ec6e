/*
 * Reads one data line for each of NQSIJ flow boundary cells and fills that cell's first-row SED
 * values from the first NSED columns and its SND values from the next NSND columns. The shared idx
 * cursor moves one line per cell, so the caller resumes after the last line read even when lines
 * fail. Line i goes to the flow cell with ID i + 1, and the card is checked in only when no line
 * was bad.
 */
using EVRALIX.Common;
using EVRALIX.EFDC.BoundaryConditions;

namespace EVRALIX.EFDC;
public partial class InputMaster
{
    public static void ReadCard_C26(ref Model model, ref int idx, List<string> strLines, string CardNo, IODiagnostic diag)
    {
        string[] strData;
        string Comment = "";
        int ParseValue;
        int i;
        int badCount = 0;
        string strCard = strLines[idx];
        if (model.NQSIJ > 0)
        {
            for (i = 0; i < model.NQSIJ; i++)
            {
                ParseValue = InputUtilities.ParseDataLine(strLines[(idx += 1)], out strData, out Comment);
                if (strData is not null)
                {
                    if (ParseValue >= model.NSXD)
                    {
                        try
                        {
                            int s;
                            BcFlowCell bc;

                            bc = (BcFlowCell)FindBcCellByID(model.BcGroupFlow, BoundaryType.Flow, i + 1);
                            if (bc is not null)
                            {
                                for (s = 0; s < model.NSED; s++)
                                    bc.SED[0, s] = Utilities.ParseFltSafe(strData[s], bc.SED[0, s]);
                                for (s = 0; s < model.NSND; s++)
                                    bc.SND[0, s] = Utilities.ParseFltSafe(strData[s + model.NSED], bc.SND[0, s]);
                            }
                            else
                            {
                                // A line with no matching flow cell counts as bad but writes no
                                // error-log entry.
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
